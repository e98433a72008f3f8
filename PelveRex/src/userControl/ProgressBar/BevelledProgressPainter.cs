/*
 * Paints a progress bar's filled area as a flat rectangle in one base colour, framed by a
 * two-pixel bevel that is light on the top and left and dark on the bottom and right. It then
 * passes the same box to the optional gloss painter. Every shade comes from one ColorRange, which
 * is rebuilt whenever the base colour changes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
namespace PelveRex.userControl.ProgressBar
{
	[ToolboxBitmap(typeof(BevelledProgressPainter), "Icons.BevelledProgressPainter.ico")]
	public class BevelledProgressPainter : AbstractProgressPainter, IProgressPainter,System.IDisposable
	{
		/// <summary>
		/// Both constructors set this through Color, so the getter and the painting code never see
		/// it unset.
		/// </summary>
		private ColorRange bender;	
		public BevelledProgressPainter()
		{
			Color=(Color)System.Drawing.Color.FromArgb(151,151,234);
		}
		public BevelledProgressPainter(Color color)
		{
			Color=color;
		}
        [Category("Appearance")]
        [Description("Gets or sets the base progress color")]
        [Browsable(true)]
		public Color Color
		{
			get{return bender.BaseColor;}
			// A new range is built rather than changed, so every shade follows the new base
			// colour, and FireChange is called only after the swap.
			set{bender=new ColorRange(value);FireChange();}
		}
		protected override void PaintThisProgress(Rectangle box, Graphics g)
		{

            if (box.Width < 2) return;
			g.PageUnit = GraphicsUnit.Pixel;
			Rectangle rect1 = new Rectangle(box.X, box.Y,
				box.Width, box.Height);
			try 
			{
				rect1.Height -= 1;
				rect1.Width -= 1;
			}
			catch
			{
				
			}
			using (SolidBrush sb = new SolidBrush(bender.BaseColor))
			{
				g.FillRectangle(sb, rect1);
			}
			// Shrinking by one makes Right and Bottom the last pixels inside the area. A box at
			// 0,0 sized 100x20 gives outer lines at x 0 and 99 and at y 0 and 19, with the inner
			// Light and Dark lines one pixel further in.
			box = new Rectangle(box.X,box.Y,box.Width-1,box.Height-1);
			using(Pen p = new Pen(bender.Light, 1f))
			{
				g.DrawLine(p, box.X+1, box.Y+1, box.Right-1, box.Y+1); 
				g.DrawLine(p, box.X+1, box.Y+1, box.X+1, box.Bottom-1); 
			}
			using(Pen p = new Pen(bender.Lighter, 1f))
			{
				g.DrawLine(p, box.X, box.Y, box.Right, box.Y); 
				g.DrawLine(p, box.X, box.Y, box.X, box.Bottom); 
			}
			using(Pen p = new Pen(bender.Dark, 1f))
			{
				g.DrawLine(p, box.X+1, box.Bottom-1, box.Right-1, box.Bottom-1);
				g.DrawLine(p, box.Right-1, box.Y+1, box.Right-1, box.Bottom-1);
			}
			using(Pen p = new Pen(bender.Darker, 1f))
			{
				g.DrawLine(p, box.X, box.Bottom, box.Right, box.Bottom); 
				g.DrawLine(p, box.Right, box.Y, box.Right, box.Bottom); 
			}
			if(gloss!=null)
			{
				gloss.PaintGloss(box, g);
			}
		}
	}
}
