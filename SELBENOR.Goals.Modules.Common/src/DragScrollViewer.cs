using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SELBENOR.Goals.Modules.Common
{
    /// <summary>
    /// A ScrollViewer that scrolls its content while the user drags it with the left mouse button.
    /// </summary>
    public class DragScrollViewer : ScrollViewer
    {
        #region Private Members

        private bool _isPressed;
        private Point _dragStart;
        private Point _offsetAtStart;

        #endregion

        #region Mouse Handlers

        /// <summary>
        /// Remembers where a possible drag starts.
        /// </summary>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            _isPressed = true;
            _dragStart = e.GetPosition(this);
            _offsetAtStart = new Point(HorizontalOffset, VerticalOffset);
            base.OnPreviewMouseLeftButtonDown(e);
        }

        /// <summary>
        /// Once the mouse has moved past the drag distance, scrolls the content with it.
        /// </summary>
        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            if (_isPressed && e.LeftButton == MouseButtonState.Pressed)
            {
                Vector moved = _dragStart - e.GetPosition(this);
                if (IsMouseCaptured
                    || Math.Abs(moved.X) > SystemParameters.MinimumHorizontalDragDistance
                    || Math.Abs(moved.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    CaptureMouse();
                    ScrollToHorizontalOffset(_offsetAtStart.X + moved.X);
                    ScrollToVerticalOffset(_offsetAtStart.Y + moved.Y);
                    e.Handled = true;
                }
            }

            base.OnPreviewMouseMove(e);
        }

        /// <summary>
        /// Ends the drag.
        /// </summary>
        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            _isPressed = false;
            if (IsMouseCaptured)
            {
                ReleaseMouseCapture();
                e.Handled = true;
            }

            base.OnPreviewMouseLeftButtonUp(e);
        }

        #endregion
    }
}
