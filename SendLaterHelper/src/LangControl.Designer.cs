using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace SendLaterHelper
{
    internal sealed class LangControl : Control
    {
        private List<string> m_lstUnparsed;
        private Dictionary<string, string> m_map;
        private int m_chKeyMax;

        public LangControl()
        {
            InitializeComponent();

            m_lstUnparsed = new List<string>();
            m_map = new Dictionary<string, string>();

            Visible = false;

            Font = new Font("Courier New", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // LangControl
            // 
            this.ResumeLayout(false);

        }

        #endregion


        [Editor("System.Windows.Forms.Design.StringCollectionEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
        public List<string> UnparsedTexts {
            set 
            { 
                m_lstUnparsed = value;
                m_lstUnparsed_Parse();
            }
            get { return m_lstUnparsed; }
        }

        private Point m_TextOffset = new Point(0, 0);

        private void m_lstUnparsed_Parse()
        {
            m_map = new Dictionary<string, string>();
            m_chKeyMax = 0;

            try
            {
                foreach (string line in m_lstUnparsed)
                {
                    if (line.Trim().Length > 0) 
                    {
                        int n = line.IndexOf('=');
                        string prop = line.Substring(0, n).Trim();
                        string val = line.Substring(n + 1).Trim();

                        if (val.Length >= 2 && val[0] == '\"' && val[val.Length - 1] == '\"')
                        {
                            val = val.Substring(1, val.Length - 2);
                        }
                        val = sprintf2(val);

                        m_map.Add(prop, val);
                        if (prop.Length > m_chKeyMax)
                            m_chKeyMax = prop.Length;
                    }
                }

                BackColor = Color.White;
            }
            catch (System.Exception)
            {
                // for designer. report we have error here.
                this.BackColor = Color.Red;
            }
        }

        private static string sprintf2(string strFormat)
        {
            string sRes = strFormat;
            try {
                // handle escape \t and \n

                int nLast = sRes.IndexOf('\\');
                while (nLast != -1 && (nLast + 1) < sRes.Length)
                {
                    char ch = sRes[nLast + 1];
                    string sReplace;
                    switch (Char.ToLower(ch))
                    {
                        case '\\':
                            sReplace = @"\";
                            break;
                        case 'n':
                            sReplace = System.Environment.NewLine;
                            break;
                        case 't':
                            sReplace = "\t";
                            break;
                        case '\"':
                            sReplace = "\"";
                            break;
                        default:
                            sReplace = @"\" + ch.ToString();
                            break;
                    }

                    sRes =
                        sRes.Substring(0, nLast) +
                        sReplace +
                        sRes.Substring(nLast + 2);

                    nLast = sRes.IndexOf('\\', nLast + sReplace.Length);
                }
            }
            catch (Exception)
            {
            }

            return sRes;
        }

        public string this[string key]
        {
            get
            {
                try
                {
                    return m_map[key];
                }
                catch (KeyNotFoundException)
                {
                    return key;
                }
            }
        }

        public Dictionary<string, string> GetDictionary()
        {
            return m_map;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                if (m_map.Count == 0)
                {
                    e.Graphics.DrawString(Name, Font, Brushes.Black, new PointF(2f, 2f));
                }
                else
                {
                    string sToDraw = null;
                    PointF pt;

                    if (m_TextOffset.X != 0 || m_TextOffset.Y != 0)
                    {
                        SizeF szX = e.Graphics.MeasureString("X", Font);
                        pt = new PointF(2f - szX.Width * this.m_TextOffset.X, 2f - szX.Height * this.m_TextOffset.Y);
                    }
                    else
                    {
                        pt = new PointF(2f, 2f);
                    }

                    foreach (string key in m_map.Keys)
                    {
                        string s = key;
                        if (key.Length < m_chKeyMax)
                        {
                            s = key.PadRight(m_chKeyMax, ' ');
                        }
                        s += " = \"" + m_map[key] + "\"";
                        
                        if (sToDraw == null)
                        {
                            sToDraw = s;
                        }
                        else
                        {
                            sToDraw += "\n" + s;
                        }
                    }

                    e.Graphics.DrawString(sToDraw, Font, Brushes.Black, pt);
                }

                {
                    // def drawn
                    Rectangle rect = this.ClientRectangle;
                    rect.Inflate(-1, -1);
                    e.Graphics.DrawRectangle(Pens.Black, rect);
                }
            }
            catch (Exception)
            {
            }
        }

        public Point TextOffset {
            set 
            { 
                m_TextOffset = value;
                Invalidate();
            }
            get { return m_TextOffset; }
        }
    }
}
