/*
 * Stand-in for the LinqToExcel library: Form1's files import its namespace but call none of its
 * members, and no package registry here serves it, so this file only declares the empty namespace.
 */
namespace LinqToExcel
{
}
