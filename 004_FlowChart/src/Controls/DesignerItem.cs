using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace FlowChart.Controls
{
    /// <summary>
    /// Hosts one node as its Content on the chart. The nodes keep the item 20 taller than
    /// themselves; those 20 are the frame that takes clicks and shows the selection. Tag is left to
    /// the caller.
    /// </summary>
    public class DesignerItem : ContentControl
    {
        private static readonly ControlTemplate ItemTemplate = CreateTemplate();

        private bool isSelected;

        /// <summary>
        /// Kept in SaveItem.ID and SaveConnection so links survive a save and load.
        /// </summary>
        public Guid ID { get; set; } = Guid.NewGuid();

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                BorderBrush = value ? Brushes.Orange : Brushes.Transparent;
            }
        }

        public DesignerItem()
        {
            Template = ItemTemplate;
            BorderBrush = Brushes.Transparent;
        }

        private static ControlTemplate CreateTemplate()
        {
            FrameworkElementFactory border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BackgroundProperty, Brushes.Transparent);
            border.SetValue(Border.BorderBrushProperty, new TemplateBindingExtension(BorderBrushProperty));
            border.SetValue(Border.BorderThicknessProperty, new Thickness(2));
            border.SetValue(Border.CornerRadiusProperty, new CornerRadius(4));
            border.SetValue(Border.PaddingProperty, new Thickness(8));
            border.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
            ControlTemplate template = new ControlTemplate(typeof(DesignerItem)) { VisualTree = border };
            template.Seal();
            return template;
        }
    }
}
