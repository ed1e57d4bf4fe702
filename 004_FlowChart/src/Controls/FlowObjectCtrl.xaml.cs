/*
 * Shows a flowchart object item as a user control with a title, an image and one input connector,
 * which is the first Connector found in its visual tree at construction. The image comes from a
 * file on disk or an application resource, and ImageName gives the name back in the form it was
 * set. Clone makes a new item with the same data, title, image and input code but no links.
 * CheckConnections drops links on the input that no longer fit, removing them from both ends and
 * from the parent chart.
 */
using FlowChart.Source;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace FlowChart.Controls
{
    public partial class FlowObjectCtrl : UserControl, ICloneable, IFlowChartItem
    {
        #region 속성

        private string imgsource = null;
        /// <summary>
        /// Filled once in the constructor; Input and Code both read its first element.
        /// </summary>
        private List<Connector> Connectors = null;

        public int ID { get; set; }
        public int Line { get; set; }

        public int PropertyIndex { get; set; } = -1;
        public int CommandIndex { get; set; }

        public object Data { get; set; }

        public Connector Input
        {
            get { return Connectors[0]; }
        }

        public Connector Output
        {
            // Object items only receive links, so there is no output connector.
            get { return null; }
        }

        public FlowChartItemType ItemType
        {
            get { return FlowChartItemType.Object; }
        }

        public string Title
        {
            get { return tbkTitle.Text; }
            set
            {
                borMain.ToolTip = value;
                tbkTitle.Text = value;
            }
        }

        public string ImageName
        {
            get
            {
                if (imgLogo.Source != null)
                {
                    BitmapImage bi = imgLogo.Source as BitmapImage;
                    if (bi != null && bi.UriSource != null)
                    {
                        string tmpImgName = bi.UriSource.OriginalString;
                        if (!string.IsNullOrEmpty(tmpImgName))
                            return tmpImgName.Replace("pack://application:,,,/", "");
                    }
                }
                return imgsource;
            }
            set
            {
                imgsource = value;

                if (Path.IsPathRooted(value))
                {
                    // OnLoad decodes the whole file during EndInit, so the stream can close when
                    // the using block ends; Freeze then makes the image read-only.
                    using (var str = new FileStream(value, FileMode.Open, FileAccess.Read))
                    {
                        var img = new BitmapImage();
                        img.BeginInit();
                        img.CacheOption = BitmapCacheOption.OnLoad;
                        img.StreamSource = str;
                        img.EndInit();
                        img.Freeze();
                        imgLogo.Source = img;
                    }
                }
                else
                {
                    imgLogo.Source = new BitmapImage(new Uri("pack://application:,,,/" + value, UriKind.Absolute));
                }
            }
        }

        /// <summary>
        /// Stores the name without loading any image, so ImageName can report it when Image was
        /// assigned directly.
        /// </summary>
        public void SetImageSource(string imgsrc)
        {
            imgsource = imgsrc;
        }

        public ImageSource Image
        {
            get { return imgLogo.Source; }
            set { imgLogo.Source = value; }
        }

        public int Code
        {
            get
            {
                // Returns 0 when no connector was found.
                if (Connectors != null && Connectors.Count > 0)
                    return Connectors[0].Code;
                return 0;
            }
            set
            {
                Connectors[0].Code = value;
            }
        }

        #endregion

        #region 생성자

        public FlowObjectCtrl()
        {
            InitializeComponent();

            // The connectors are searched in the loaded content, so InitializeComponent must run
            // first.
            Connectors = (this.Content as DependencyObject).FindVisualChildren<Connector>().ToList();
        }

        #endregion

        #region 객체 복제: Copy

        /// <summary>
        /// Links are not copied. The new item's own input connector, made by its constructor, gets
        /// the code through the nested initializer.
        /// </summary>
        public object Clone()
        {
            return new FlowObjectCtrl
            {
                Data = Data,
                Title = Title,
                Image = Image,
                imgsource = imgsource,
                Input = { Code = Input.Code }
            };
        }

        #endregion

        public List<Connector> GetConnectors()
        {
            return Connectors;
        }

        public void CheckConnections()
        {
            // The index advances only when a link is kept; after a removal the same index is read
            // again.
            int index = 0;
            FlowChartCtrl parent = this.FindParent<FlowChartCtrl>();
            while (Input.Connections.Count > index)
            {
                Connection c = Input.Connections[index];
                Connector source = c.Sink;
                Connector sink = c.Source;

                // A link is dropped when its Sink end is not a Variable connector, the two ends differ
                // in group, or the Source code is 2 or more and the Sink code matches it neither
                // exactly nor by hundreds. For example, Sink 305 fits Source 305 or 300, and
                // Source codes 0 and 1 accept any code.
                if (source.CType != ConnectorType.Variable || source.GroupID != sink.GroupID
                    || (sink.Code >= 2 && source.Code != sink.Code && source.Code / 100 * 100 != sink.Code))
                {
                    source.Connections.Remove(c);
                    sink.Connections.Remove(c);
                    parent?.Children.Remove(c);
                }
                else
                {
                    // Stops at the last link instead of stepping past the end.
                    if (Input.Connections.Count - 1 > index)
                        ++index;
                    else
                        break;
                }
            }
        }
    }
}
