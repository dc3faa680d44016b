using System.Windows.Forms;

namespace gl
{
    /// <summary>
    /// Raises left and right button events for the mouse buttons of the controls added to it, with
    /// the owner control as sender.
    /// </summary>
    public class MouseControl
    {
        Control owner;

        public event MouseEventHandler LeftMouseDown, LeftMouseUp, RightMouseDown, RightMouseUp;

        public MouseControl(Control owner)
        {
            this.owner = owner;
        }

        public void AddControl(Control control)
        {
            control.MouseDown += delegate(object sender, MouseEventArgs e) { Raise(e, LeftMouseDown, RightMouseDown); };
            control.MouseUp += delegate(object sender, MouseEventArgs e) { Raise(e, LeftMouseUp, RightMouseUp); };
        }

        void Raise(MouseEventArgs e, MouseEventHandler left, MouseEventHandler right)
        {
            MouseEventHandler handler = e.Button == MouseButtons.Left ? left : e.Button == MouseButtons.Right ? right : null;
            if (handler != null)
                handler(owner, e);
        }
    }
}
