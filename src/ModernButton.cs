/*
 * Draws a custom clickable control as a rounded rectangle with a dark vertical gradient, a grey
 * border and centred single-line text. The mouse overrides set two flags and invalidate the
 * control, and OnPaint chooses the gradient colours from those flags. The pressed check comes
 * last, so its colours win over hover. Each paint also sets Region to the rounded path, which
 * clips the control's corners.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

public class ModernButton : Control
{
    private bool _isHovered = false;
    private bool _isPressed = false;

    public ModernButton()
    {
        // UserPaint, AllPaintingInWmPaint and double buffering let OnPaint draw everything without
        // flicker. SupportsTransparentBackColor must be set before BackColor can be Transparent.
        SetStyle(
            ControlStyles.UserPaint |
            ControlStyles.OptimizedDoubleBuffer |
            ControlStyles.AllPaintingInWmPaint |
            ControlStyles.ResizeRedraw |
            ControlStyles.SupportsTransparentBackColor,
            true
        );

        BackColor = Color.Transparent;
        ForeColor = Color.White;
        Cursor = Cursors.Hand;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        Graphics g = e.Graphics;
        g.SmoothingMode = SmoothingMode.AntiAlias;

        // One pixel is taken off the width and height so the border's right and bottom edges stay
        // inside the client area.
        Rectangle rect = new Rectangle(0, 0, Width - 1, Height - 1);

        using (GraphicsPath path = CreateRoundedRect(rect, 12))
        {
            Color normalTop = Color.FromArgb(8, 8, 8);
            Color normalBottom = Color.FromArgb(22, 22, 22);
            if (_isHovered)
            {
                normalTop = Color.FromArgb(18, 18, 18);
                normalBottom = Color.FromArgb(35, 35, 35);
            }

            if (_isPressed)
            {
                normalTop = Color.FromArgb(40, 40, 40);
                normalBottom = Color.FromArgb(22, 22, 22);
            }

            using (LinearGradientBrush brush =
                new LinearGradientBrush(
                    rect,
                    normalTop,
                    normalBottom,
                    LinearGradientMode.Vertical))
            {
                g.FillPath(brush, path);

                using (Pen border = new Pen(Color.FromArgb(70, 70, 70)))
                {
                    g.DrawPath(border, path);

                    Rectangle textRect = rect;

                    if (_isPressed)
                    {
                        // The text moves down one pixel while pressed, which gives a pushed look.
                        textRect.Offset(0, 1);
                    }

                    TextRenderer.DrawText(
                        g,
                        Text,
                        Font,
                        textRect,
                        ForeColor,
                        TextFormatFlags.HorizontalCenter |
                        TextFormatFlags.VerticalCenter |
                        TextFormatFlags.SingleLine
                    );

                    // Outside this path, at the corners, the control neither paints nor receives
                    // mouse input.
                    Region = new Region(path);

                }
            }
        }
    }

    /// <summary>
    /// Builds the outline from four quarter arcs, clockwise from the top-left corner, each in a
    /// square of side 2 × radius; with radius 12 each arc sits in a 24 × 24 box. CloseFigure joins
    /// the last arc back to the first.
    /// </summary>
    private GraphicsPath CreateRoundedRect(Rectangle rect, int radius)
    {
        GraphicsPath path = new GraphicsPath();

        path.AddArc(rect.Left, rect.Top,
            radius * 2, radius * 2, 180, 90);

        path.AddArc(rect.Right - radius * 2, rect.Top,
            radius * 2, radius * 2, 270, 90);

        path.AddArc(rect.Right - radius * 2, rect.Bottom - radius * 2,
            radius * 2, radius * 2, 0, 90);

        path.AddArc(rect.Left, rect.Bottom - radius * 2,
            radius * 2, radius * 2, 90, 90);

        path.CloseFigure();

        return path;
    }

    protected override void OnMouseEnter(EventArgs e)
    {
        _isHovered = true;
        Invalidate();
        base.OnMouseEnter(e);
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        _isHovered = false;
        // Leaving also clears the pressed flag, so the button does not stay drawn as pushed when
        // the pointer is dragged out of it.
        _isPressed = false;
        Invalidate();
        base.OnMouseLeave(e);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        _isPressed = true;
        Invalidate();
        base.OnMouseDown(e);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        _isPressed = false;
        Invalidate();
        base.OnMouseUp(e);
    }
}
