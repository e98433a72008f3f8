/*
 * Paints a progress bar one row at a time from a colour set built from the chosen base colour,
 * then frames it with a translucent outline, solid shadow edges and brighter corner strokes. The
 * colour set is rebuilt on every paint, so a new Color only has to replace the stored base and
 * call FireChange. Gloss is drawn last, over everything else.
 */
namespace PelveRex.userControl.ProgressBar
{
using System.Drawing;
using System.ComponentModel;
#region Attribute
[ToolboxBitmap(typeof(JavaProgressPainter), "Icons.JavaProgressPainter.ico")]
#endregion
public class JavaProgressPainter : AbstractProgressPainter, IProgressPainter, System.IDisposable
{
private Color color;
private ColorSet colors;
public JavaProgressPainter()
{
this.color = Color.SkyBlue;
this.colors = new ColorSet(false, this.color, 0.95f, 8);
}
public JavaProgressPainter(Color color)
{
this.color = color;
this.colors = new ColorSet(false, color, 0.95f, 8);
}
#region Properties
[Category("Appearance"), Description("Gets or sets the base progress color."), Browsable(true)]
public Color Color
{
get
{
return this.color;
}
set
{
this.color = value;
// The setter rebuilds the colour set before calling FireChange, so anything that repaints on that
// call already sees the new colour.
this.colors = new ColorSet(false, this.color, 0.95f, 8);
this.FireChange();
}
}
#endregion
protected override void PaintThisProgress(Rectangle box, Graphics g)
{
// make box one pixel smaller
try
{
box.Width -= 1;
box.Height -= 1;
}
catch{}

#region --- validate stuff ---
// Width 1 or less leaves no room for the inset bar, so nothing is drawn.
if(box.Width <= 1) return;
#endregion
float left = box.X;
float top = box.Y;
float right = box.Right;
float bottom = box.Bottom;
// Insets the bar area. For a 100x20 box shrunk to 99x19 at the origin, this gives left 2, top 4,
// right 97 and bottom 15.
left += 2;
top += 4;
right -= 2;
bottom -= 4;
// --- draw background pattern ----
this.colors = new ColorSet(true, this.color, 0.95f, (int)bottom);
Pen bgPen;
float x;
float y;
float h = box.Height-4;
// Rows run from top-2 downward, and x is the row's distance from top, so the two rows above top
// repeat rows 2 and 1. A row index past the end of the set falls back to the last colour.
for(int i=-2;i<h;i++)
{
x = i < 0 ? i*-1 : i;
Color c = this.colors.Colors[this.colors.Colors.Length-1];
try{c = this.colors.Colors[(int)x];} catch{}
bgPen = new Pen(c);
y = top + i;
g.DrawLine(bgPen, left, y, right, y);
bgPen.Dispose();
}
// --- draw drop shadow effect ----
Color clr = ColorRange.Morph( 0.2f, Color.FromArgb(98, 98, 89), this.color );
Color sht = Color.FromArgb(64, clr.R, clr.G, clr.B);
bgPen = new Pen(sht, 1.0f);
Rectangle r = box; r.Inflate(-1,-1);
g.DrawRectangle(bgPen, r);
bgPen.Dispose();

// --- Add drop shadow ---
bgPen = new Pen(clr, 1.0f);
// These are solid edges just outside the bar: horizontal ones at top-3 and bottom+3, vertical ones
// at left-1 and right+1.
g.DrawLine(bgPen, left+1, top-3, right-1, top-3);
g.DrawLine(bgPen, left+1, bottom+3, right-1, bottom+3);
g.DrawLine(bgPen, left-1, top-1, left-1, bottom+1);
g.DrawLine(bgPen, right+1, top-1, right+1, bottom+1);
bgPen.Dispose();
// --- add drop shadow highlight ---
sht = Color.FromArgb(210, clr.R, clr.G, clr.B);
bgPen = new Pen(sht, 1.0f);
// One-pixel diagonals at alpha 210 join the horizontal edges to the vertical ones, rounding each
// corner.
g.DrawLine(bgPen, left,   top-3,    left-1, top-2);
g.DrawLine(bgPen, left,   bottom+3, left-1, bottom+2);
g.DrawLine(bgPen, right, top-3,    right+1, top-2);
g.DrawLine(bgPen, right, bottom+3, right+1, bottom+2);
bgPen.Dispose();

if(this.gloss != null)
{
this.gloss.PaintGloss(box, g);
}
}
}
}
