/*
 * Holds the main form's register and meter data types, small Windows Forms helpers, two panels
 * that paint device front panels, the parameter-file viewer and the program entry point. Both
 * panels compute every shape from the current Width and Height on each paint, so they rescale with
 * the control, and they build their outlines with RoundRect.Create. The viewer keeps the current
 * path and a format flag in fields. Its constructor or a file drop sets them and then calls
 * filltable, which rebuilds the grid columns and loads rows from comma-separated lines or from an
 * XML tree, putting the file's comment into textBox1. Main passes the last command-line argument
 * to Form1 as a path.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Contexts;
using System.Windows.Forms;
using System.Xml.Linq;

namespace TeldaVik
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Members count up from devNone = 0 in declaration order, so devA341 is 1 and devFU210 is
        /// 4.
        /// </summary>
        enum devType{
            devNone = 0,
            devA341,
            devA350,
            devFU252,
            devFU210
        }
        /// <summary>
        /// Register entry without a value; getDesc and getCat return the same strings as the
        /// regDesc and regCat properties.
        /// </summary>
        public class devReg    /* Flowmeter register structure*/
        {
            public string register { get; set; }

            public string regDesc { get; set; }

            public string regCat { get; set; }

            public string getDesc()
            {
                return (regDesc);
            }
            public string getCat()
            {
                return (regCat);
            }
        }
        /// <summary>
        /// Like devReg with an added value; every field is kept as text, with no parsing or range
        /// check.
        /// </summary>
        public class simReg    /* Flowmeter register with value structure*/
        {
            public string register { get; set; }

            public string regDesc { get; set; }

            public string value { get; set; }

            public string regCat { get; set; }

            public string getDesc()
            {
                return (regDesc);
            }
            public string getVal()
            {
                return (value);
            }
            public string getCat()
            {
                return (regCat);
            }
        }
        public class excelData  /* Data stored in an excel table*/
        {
            public string frq { get; set; }

            public string kFactor { get; set; }
        }
        /// <summary>
        /// Meter entry pairing a name with numeric qmax and kFactor; getName returns the name
        /// property unchanged.
        /// </summary>
        public class FlowMeter
        {
            public string name { get; set; }


            public double qmax { get; set; }

            public double kFactor { get; set; }


            public string getName()
            {
                return (name);
            }
        }

        
        

        
    }

    public static class ModifyProgressBarColor
    {
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, UInt32 Msg, IntPtr w, IntPtr l);
        //state can be 1,2,3
        //1 - Normal progress(green)
        //2 - Error state(red)
        //3 - Paused state (yellow)
        public static void SetState(this ProgressBar pBar, int state)
        {
            // Passes state as the wParam of a synchronous SendMessage to the bar's own window
            // handle; reading Handle creates the window if it does not exist yet, and state is not
            // checked against the listed values.
            SendMessage(pBar.Handle, 1040, (IntPtr)state, IntPtr.Zero);
        }
    }

    internal static class ControlExtensions
    {
        /// <summary>
        /// From a worker thread the action is queued with BeginInvoke and this returns before it
        /// runs; on the UI thread it runs inline before returning.
        /// </summary>
        public static void UIThread(this Control control, Action code)
        {
            if (control.InvokeRequired)
            {
                control.BeginInvoke(code);
                return;
            }
            code.Invoke();
        }

        /// <summary>
        /// Invoke waits until the UI thread has run the action, so the caller can rely on its
        /// effects afterwards; a worker calling this while the UI thread waits on that worker would
        /// block both.
        /// </summary>
        public static void UIThreadInvoke(this Control control, Action code)
        {
            if (control.InvokeRequired)
            {
                control.Invoke(code);
                return;
            }
            code.Invoke();
        }
    }

    public class Panel_A341 : Panel
    {
        /// <summary>
        /// Paints back to front, so each later fill covers earlier ones: light body, dark top
        /// third, a dark polygon, a red display, four red buttons with glyphs, a black slot at the
        /// right and an outline on top. Sizes use integer division of the current size; with 180 by
        /// 90 the display sits at (18,18) and is 144 by 30.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            int control_width = this.Width;
            int control_height = this.Height;

            GraphicsPath path;
            path = RoundRect.Create(0, 0, control_width, control_height, 6);
            e.Graphics.FillPath(Brushes.LightGray, path);

            path = RoundRect.Create(0, 0, control_width, control_height / 3, 6);
            e.Graphics.FillPath(Brushes.DarkGray, path);

            // The polygon runs from the top corners down to two thirds of the height at the right
            // edge, back to 4/5 of the width, up a slant to 3/5 of the width at one third height,
            // then left to the edge, widening the dark band on the right.
            List<Point> p = new List<Point>();
            p.Add(new Point(4, 4));
            p.Add(new Point(control_width - 4, 4));
            p.Add(new Point(control_width, 2 * control_height / 3));
            p.Add(new Point(4 * control_width / 5, 2 * control_height / 3));
            p.Add(new Point(3 * control_width / 5, control_height / 3));
            p.Add(new Point(0, control_height / 3));

            e.Graphics.FillPolygon(Brushes.DarkGray, p.ToArray());

            path = RoundRect.Create(control_width / 10, control_height/5, control_width - 2*control_width / 10, control_height / 3, 6);
            e.Graphics.DrawPath(Pens.DarkGray, path);
            e.Graphics.FillPath(Brushes.Firebrick, path);

            // Buttons are spaced by mbar_width + mbuttontext_width; with width 180 that is 20 + 15
            // = 35, so the boxes start at x = 9, 44, 79 and 114, each 30 wide except the last at
            // 36, and with height 90 they sit at y = 90 - 11 - 22 = 57 with height 22.
            var mbar_width = control_width / 9;
            var mbuttontext_width = control_width / 12;

            path = RoundRect.Create(0 + control_width / 20, control_height - control_height/8 - control_height/4, control_width / 6, control_height / 4, 12);
            e.Graphics.DrawPath(Pens.DarkGray, path);
            e.Graphics.FillPath(Brushes.Firebrick, path);

            // Fonts are created on every paint and disposed by using; the glyph x offsets use
            // w/12, w/13 and w/11 rather than the box offset w/20, so the text lands inside its
            // box.
            using (var font = new Font("Arial Black", 12, FontStyle.Italic))
            {
                e.Graphics.DrawString("P", font, Brushes.White, control_width / 12, control_height - control_height / 8 - control_height / 4);
            }
  
            path = RoundRect.Create(mbar_width + mbuttontext_width + control_width / 20, control_height - control_height / 8 - control_height / 4, control_width / 6, control_height / 4, 12);
            e.Graphics.DrawPath(Pens.DarkGray, path);
            e.Graphics.FillPath(Brushes.Firebrick, path);
            using (var font = new Font("Arial Black", 12, FontStyle.Bold))
            {
                e.Graphics.DrawString("▲", font, Brushes.White, mbar_width + mbuttontext_width + control_width / 13, control_height - control_height / 8 - control_height / 4);
            }

            path = RoundRect.Create(2*(mbar_width + mbuttontext_width) + control_width / 20, control_height - control_height / 8 - control_height / 4, control_width / 6, control_height / 4, 12);
            e.Graphics.DrawPath(Pens.DarkGray, path);
            e.Graphics.FillPath(Brushes.Firebrick, path);
            using (var font = new Font("Arial Black", 12, FontStyle.Bold))
            {
                e.Graphics.DrawString("▼", font, Brushes.White, 2*(mbar_width + mbuttontext_width) + control_width / 13, control_height - control_height / 8 - control_height / 4);
            }

            path = RoundRect.Create(3 * (mbar_width + mbuttontext_width) + control_width / 20, control_height - control_height / 8 - control_height / 4, control_width / 5, control_height / 4, 12);
            e.Graphics.DrawPath(Pens.DarkGray, path);
            e.Graphics.FillPath(Brushes.Firebrick, path);
            using (var font = new Font("Arial Black", 12, FontStyle.Bold))
            {
                e.Graphics.DrawString("◄", font, Brushes.White, 3 * (mbar_width + mbuttontext_width) + control_width / 11, control_height - control_height / 8 - control_height / 4);
            }

            // Narrow black slot near the right edge, starting at 3/5 of the height and w/28 wide.
            path = RoundRect.Create(control_width - control_width / 13, 3 * control_height / 5, control_width / 28, control_height / 3, 3);
            e.Graphics.FillPath(Brushes.Black, path);

            // Inset by 2 pixels so the 2-pixel outline stays inside the control's bounds.
            path = RoundRect.Create(2, 2, control_width - 4, control_height - 4, 3);
            using (Pen pen = new Pen(Brushes.Black, 2)) e.Graphics.DrawPath(pen, path);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ResumeLayout(false);

        }
    }

    public class Panel_A350 : Panel
    {
        /// <summary>
        /// Dark body, a gray band over the lowest quarter starting at 9/12 of the height, a colored
        /// strip over that band, a slightly lighter display and two black outlines, in that order.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            int control_width = this.Width;
            int control_height = this.Height;

            GraphicsPath path;
            path = RoundRect.Create(0, 0, control_width, control_height, 6);
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(38, 38, 38))) e.Graphics.FillPath(brush, path);

            path = RoundRect.Create(0, 9 * control_height / 12, control_width, control_height - 9 * control_height / 12, 3);
            e.Graphics.FillPath(Brushes.DarkGray, path);

            // Covers the band from its top down to 20 pixels above the bottom on the left and 10
            // above on the right, stepping between 7/10 and 4/5 of the width, so the gray shows
            // only as a strip below.
            List<Point> p = new List<Point>();
            p.Add(new Point(0, 9 * control_height / 12));
            p.Add(new Point(control_width, 9 * control_height / 12));
            p.Add(new Point(control_width, control_height - 10));
            p.Add(new Point(4 * control_width / 5, control_height - 10));
            p.Add(new Point(7 * control_width / 10, control_height - 20));
            p.Add(new Point(0, control_height - 20));

            using (SolidBrush brush = new SolidBrush(Color.FromArgb(255, 0, 77))) e.Graphics.FillPolygon(brush, p.ToArray());

            // Display top is h/18 + 5 and its height 5h/6 - 26; with height 120 that is y = 11 and
            // height 74, ending at 85, just above the band at 90.
            path = RoundRect.Create(control_width / 20, control_height / 18 + 5, control_width - 2 * control_width / 20, 5 * control_height / 6 - 20 -6, 6);
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(55, 55, 55))) e.Graphics.FillPath(brush, path);

            path = RoundRect.Create(2, 2, control_width - 4, control_height - 4, 3);
            using (Pen pen = new Pen(Brushes.Black, 5)) e.Graphics.DrawPath(pen, path);

            // Second outline traces the band's top edge and is drawn after the outer frame.
            path = RoundRect.Create(2, 9 * control_height / 12 - 2, control_width - 2, control_height - 9 * control_height/ 12 - 2, 3);
            using (Pen pen = new Pen(Brushes.Black, 3)) e.Graphics.DrawPath(pen, path);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ResumeLayout(false);

        }
    }

    public partial class ParFileViewer : Form
    {
        /// <summary>
        /// True makes filltable use the comma-separated reader, false the XML reader; the
        /// constructor argument and each drop set it.
        /// </summary>
        bool PAR_MODE;

        /// <summary>
        /// Path that filltable reads; it stays null with the parameterless constructor until a file
        /// is dropped.
        /// </summary>
        string fp;


        /// <summary>
        /// Shows and stores the path and mode, wires the drop handlers, then fills the grid at
        /// once, so a bad path surfaces here through filltable's catch blocks: silent in line mode,
        /// a message box in XML mode.
        /// </summary>
        public ParFileViewer(string filepath,bool parmode)
        {
            InitializeComponent();
            openedFile.Text = filepath;
            fp = filepath;
            PAR_MODE = parmode;

            SetDoubleBuffered(parView);
            AllowDrop = true;
            DragEnter += ParFileViewer_DragEnter;
            DragLeave += ParFileViewer_DragLeave;
            DragDrop += ParFileViewer_DragDrop;
            // Docked to fill, the hint label covers the whole form while visible.
            droplabel.Dock = DockStyle.Fill;

            filltable();
        }
        /// <summary>
        /// Same setup without loading: the grid keeps its designer columns and fp stays null until
        /// a drop.
        /// </summary>
        public ParFileViewer()
        {
            InitializeComponent();

            SetDoubleBuffered(parView);
            AllowDrop = true;
            DragEnter += ParFileViewer_DragEnter;
            DragLeave += ParFileViewer_DragLeave;
            DragDrop += ParFileViewer_DragDrop;
            droplabel.Dock = DockStyle.Fill;

        }
        private void ParFileViewer_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops get the Copy effect; for other data Effect stays at its default, so
            // no drop happens and the hint stays hidden.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
                droplabel.Visible = true;
            }
        }
        private void ParFileViewer_DragLeave(object sender, EventArgs e)
        {
            droplabel.Visible = false;
        }

        public static void SetDoubleBuffered(Control c)
        {
            // In a remote session the control is left as it is.
            if (SystemInformation.TerminalServerSession)
                return;

            // DoubleBuffered is protected on Control, so it is set through reflection on the
            // non-public instance property to reduce flicker while the grid repaints.
            System.Reflection.PropertyInfo aProp =
                  typeof(Control).GetProperty("DoubleBuffered",
                    System.Reflection.BindingFlags.NonPublic |
                    System.Reflection.BindingFlags.Instance);

            aProp.SetValue(c, true, null);
        }

        private void ParFileViewer_DragDrop(object sender, DragEventArgs e)
        {
            droplabel.Visible = false;

            string[] path = (string[])e.Data.GetData(DataFormats.FileDrop);
            // Only the first of several dropped files is loaded.
            fp = path[0];

            // Any path containing ".par" goes to the line reader; everything else is loaded as
            // XML.
            if(fp.Contains(".par"))
            {
                PAR_MODE = true;
            }
            else
            {
                PAR_MODE = false;
            }
            openedFile.Text = fp;
            filltable();
        }

        private void filltable()
        {
            if(PAR_MODE)
            {
                // Five columns without Category; Register Name takes the remaining width.
                parView.Columns.Clear();
                parView.Columns.Add("idx", "Index");
                var rName = parView.Columns.Add("reg", "Register Name");
                parView.Columns[rName].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                parView.Columns.Add("val", "Value");
                parView.Columns.Add("min", "Min. Value");
                parView.Columns.Add("max", "Max. Value");

                

                try
                {

                    // Six comma-separated fields make a row, two fields give the comment, and
                    // lines with any other count are skipped, including rows whose values contain
                    // a comma.
                    // The reader is closed when reading ends, also on an error.
                    using (StreamReader myFile = File.OpenText(fp))
                    {
                        string line = myFile.ReadLine();
                        while (line != null)
                        {
                            string[] val = line.Split(',');

                            // Fields map out of order and field 5 is not shown: "Flow,12,3.5,0,10,x"
                            // becomes Index 12, Register Name Flow, Value 3.5, Min 0, Max 10.
                            if (val.Count()==6)
                                parView.Rows.Add(new Object[] { val[1], val[0], val[2], val[3], val[4] });
                            else if (val.Count()==2)
                            {
                                // The comment is the first field from character 30 on, and a later
                                // two-field line overwrites it; a shorter first field throws, and the
                                // catch ends reading with a message and the rows so far kept.
                                textBox1.Text = val[0].Substring(30);
                            }
                            line = myFile.ReadLine();
                        }
                    }

                }
                catch
                {
                    MessageBox.Show("error");
                }
            }
            else
            {
                // XML mode adds a Category column after Index.
                parView.Columns.Clear();
                parView.Columns.Add("idx", "Index");
                parView.Columns.Add("cat", "Category");
                var rName = parView.Columns.Add("reg", "Register Name");
                parView.Columns[rName].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                parView.Columns.Add("val", "Value");
                parView.Columns.Add("min", "Min. Value");
                parView.Columns.Add("max", "Max. Value");

                
                try
                {
                    // Expects Data/Infolist/Comment and Data/ParameterList/MenuItems/MenuItem,
                    // each item holding Name and ParameterItems/ParameterItem entries with Code,
                    // Name, Value, Minimum and Maximum.
                    XDocument mydoc = XDocument.Load(fp);

                    // A multiline TextBox breaks lines only on CRLF, so each bare \n is replaced
                    // with Environment.NewLine.
                    textBox1.Text = mydoc.Element("Data").Element("Infolist").Element("Comment").Value.Replace("\n", Environment.NewLine);

                    var items = mydoc.Element("Data").Element("ParameterList").Element("MenuItems").Elements("MenuItem");
                    foreach (var item in items)
                    {
                        // Each MenuItem's Name becomes the Category of all its ParameterItem rows,
                        // added in document order.
                        var categories = item.Element("Name").Value;
                        var subitems = item.Element("ParameterItems").Elements("ParameterItem");
                        string[] ParVals = new string[] { "                    ", "                    ", "                    ", "                    ", "                    " };
                        foreach (var subitem in subitems)
                        {
                            // A missing child element makes .Value throw on null; the catch then
                            // shows a message and rows added before stay in the grid.
                            ParVals[0] = subitem.Element("Code").Value;
                            ParVals[1] = subitem.Element("Name").Value;
                            ParVals[2] = subitem.Element("Value").Value;
                            ParVals[3] = subitem.Element("Minimum").Value;
                            ParVals[4] = subitem.Element("Maximum").Value;

                            parView.Rows.Add(new Object[] { ParVals[0], categories , ParVals[1], ParVals[2], ParVals[3], ParVals[4] });
                            
                        }
                    }
                }
                catch
                {
                    MessageBox.Show("error");
                }
            }

            return;

        }
        

    private void ParFileViewer_Shown(object sender, EventArgs e)
        {
           

        }

        private void droplabel_Click(object sender, EventArgs e)
        {
            // Clicking the hint hides it when the drag ended without DragLeave or DragDrop.
            droplabel.Visible = false;
        }
    }

    static class Program
    {
        [DllImport("user32.dll", EntryPoint = "SetProcessDPIAware")]
        private static extern bool SetProcessDPIAware();
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // SetProcessDPIAware exists only from Windows major version 6, and it has to run
            // before any window is created. Elsewhere (Mono) the version is the kernel's and user32
            // is missing, so it is called on Windows only.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 6)
            {
                SetProcessDPIAware();
            }

            string fp = "";
            // The loop keeps only the last argument; with no arguments fp stays empty.
            foreach(var a in args)
            {
                fp = string.Format("{0}", a);
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1(fp));
        }
    }
}
