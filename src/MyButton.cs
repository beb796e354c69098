using System.Windows.Forms;

namespace CustomerFirmwareUpdater
{
    /// <summary>
    /// A flat image button. With EnabledSet its text stays in ForeColor when it is disabled,
    /// since its background images show the disabled state.
    /// </summary>
    public class MyButton : Button
    {
        public bool EnabledSet { get; set; }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            if (Enabled || !EnabledSet)
            {
                base.OnPaint(pevent);
                return;
            }
            OnPaintBackground(pevent);
            TextRenderer.DrawText(pevent.Graphics, Text, Font, ClientRectangle, ForeColor,
                                  TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
