using System;
using System.Windows;
using System.Windows.Input;

namespace LiveRecording
{
    /// <summary>
    /// Shows the program's icon in the notification area while it runs and raises MouseDoubleClick
    /// when that icon is double-clicked, so a hidden window can be brought back.
    /// </summary>
    public class NotificationAreaIcon : FrameworkElement
    {
        public static readonly RoutedEvent MouseDoubleClickEvent = EventManager.RegisterRoutedEvent(
            "MouseDoubleClick", RoutingStrategy.Bubble, typeof(MouseButtonEventHandler), typeof(NotificationAreaIcon));

        private System.Windows.Forms.NotifyIcon notifyIcon;

        public NotificationAreaIcon()
        {
            notifyIcon = new System.Windows.Forms.NotifyIcon();
            notifyIcon.Icon = System.Drawing.SystemIcons.Application;
            notifyIcon.Visible = true;
            notifyIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(notifyIcon_MouseDoubleClick);
            // Disposing removes the icon, so none is left behind in the notification area.
            this.Dispatcher.ShutdownStarted += (s, e) => notifyIcon.Dispose();
        }

        public event MouseButtonEventHandler MouseDoubleClick
        {
            add { AddHandler(MouseDoubleClickEvent, value); }
            remove { RemoveHandler(MouseDoubleClickEvent, value); }
        }

        private void notifyIcon_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            MouseButtonEventArgs args = new MouseButtonEventArgs(Mouse.PrimaryDevice, Environment.TickCount, ToMouseButton(e.Button));
            args.RoutedEvent = MouseDoubleClickEvent;
            RaiseEvent(args);
        }

        private static MouseButton ToMouseButton(System.Windows.Forms.MouseButtons button)
        {
            switch (button)
            {
                case System.Windows.Forms.MouseButtons.Left: return MouseButton.Left;
                case System.Windows.Forms.MouseButtons.Middle: return MouseButton.Middle;
                case System.Windows.Forms.MouseButtons.XButton1: return MouseButton.XButton1;
                case System.Windows.Forms.MouseButtons.XButton2: return MouseButton.XButton2;
                default: return MouseButton.Right;
            }
        }
    }
}
