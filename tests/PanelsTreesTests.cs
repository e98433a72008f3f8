using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using CRTV;
using PelveRex;
using PelveRex.userControl.ProgressBar;
using Xunit;

namespace Tests
{
    public class PanelsTreesTests
    {
        [Fact]
        public void ContactGroupRowCountsItsRegisteredContacts()
        {
            // ContactRootNode is internal; built as SelectSingleContactForm.drawContacts builds it.
            Type type = typeof(DateMessageTreeNode).Assembly.GetType("PelveRex.ContactRootNode");
            TorraTixTreeNode root = (TorraTixTreeNode)Activator.CreateInstance(type, "A");
            root.Nodes.Add(new CloudRealTreeNode());
            root.Nodes.Add(new CloudRealTreeNode());
            root.Nodes.Add(new CloudRealTreeNode());
            Action<string, object[]> call = (name, args) => type.GetMethod(name).Invoke(root, args);

            Assert.Equal("(0/1)", root.TipText);
            Assert.False(root.IsChecked);
            call("updateAllCount", new object[] { root.Nodes.Count });
            call("updateRgistCount", new object[] { 5 });
            Assert.Equal("(3/3)", root.TipText);
            call("updateRemoveRigstCount", new object[0]);
            Assert.Equal("(2/3)", root.TipText);
        }

        [Fact]
        public void DayRowShowsItsCountAndItsCheckBoxWhereTheMessagePanelTakesClicks()
        {
            CloudRealTreeView tree = new CloudRealTreeView();
            tree.Size = new Size(300, 200);
            DateMessageTreeNode day = new DateMessageTreeNode(31, 1);
            day.Nodes.Add(new CloudRealTreeNode());
            day.Nodes.Add(new CloudRealTreeNode());
            tree.Nodes.Add(day);
            day.updateCount(day.Nodes.Count);
            Assert.Equal("(2)", day.TipText);

            Bitmap off = DrawRow(tree, day);
            day.IsChecked = true;
            Bitmap on = DrawRow(tree, day);
            // MessagePanelControl.getCheckBoxP: a day row's box is 14 square at x 25, 8 below the top.
            Rectangle box = new Rectangle(25, 8, 14, 14);
            bool insideDiffers = false;
            for (int x = 0; x < 300; x++)
                for (int y = 0; y < 30; y++)
                    if (off.GetPixel(x, y) != on.GetPixel(x, y))
                    {
                        Assert.True(box.Contains(x, y), "changed outside the box at " + x + "," + y);
                        insideDiffers = true;
                    }
            Assert.True(insideDiffers);
        }

        private static Bitmap DrawRow(TreeView tree, TreeNode node)
        {
            Bitmap bmp = new Bitmap(300, 30);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                DrawTreeNodeEventArgs e = new DrawTreeNodeEventArgs(g, node, new Rectangle(0, 0, 300, 30), 0);
                typeof(TreeView).GetMethod("OnDrawNode", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tree, new object[] { e });
            }
            return bmp;
        }

        [Fact]
        public void ProgressBarFillsTheShareOfItsValueThroughItsPainters()
        {
            // The painters BackupForm.InitProgressBar gives its bars.
            GradientGlossPainter gloss = new GradientGlossPainter();
            gloss.AlphaHigh = 192;
            gloss.Color = Color.White;
            gloss.PercentageCovered = 45;
            gloss.Style = GlossStyle.Top;
            PlainBorderPainter border = new PlainBorderPainter();
            border.Color = Color.FromArgb(90, 143, 174);
            border.RoundedCorners = true;
            PlainProgressPainter fill = new PlainProgressPainter(Color.Blue);
            fill.Color = Color.FromArgb(90, 143, 174);
            fill.ProgressBorderPainter = border;
            fill.GlossPainter = gloss;
            GradientBackgroundPainter ground = new GradientBackgroundPainter();
            ground.TopColor = Color.FromArgb(253, 253, 253);
            ground.BottomColor = Color.FromArgb(211, 220, 226);

            ProgressBarEx bar = new ProgressBarEx();
            bar.Size = new Size(150, 20);
            bar.BackgroundPainter = ground;
            bar.BorderPainter = border;
            bar.ProgressPainter = fill;
            bar.ShowPercentage = true;
            bar.Maximum = 10;
            bar.Value = 3;
            Assert.Equal(3, bar.Value);

            Bitmap bmp = new Bitmap(150, 20);
            bar.DrawToBitmap(bmp, new Rectangle(0, 0, 150, 20));
            Assert.Equal(Color.FromArgb(90, 143, 174).ToArgb(), bmp.GetPixel(20, 15).ToArgb());
            Assert.NotEqual(Color.FromArgb(90, 143, 174).ToArgb(), bmp.GetPixel(100, 15).ToArgb());

            bar.Value = 8;
            bar.DrawToBitmap(bmp, new Rectangle(0, 0, 150, 20));
            Assert.Equal(Color.FromArgb(90, 143, 174).ToArgb(), bmp.GetPixel(100, 15).ToArgb());
            Assert.NotEqual(Color.FromArgb(90, 143, 174).ToArgb(), bmp.GetPixel(130, 15).ToArgb());
        }
    }
}
