using System.Collections;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MelsaRia.RealComControl.RealComCheckBox;
using PelveRex;
using PelveRex.userControl;
using Xunit;

namespace Tests
{
    public class SkinControlsTests
    {
        static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        static void Click(Control c)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { System.EventArgs.Empty });
        }

        [Fact]
        public void AccountBoxAddsSelectsAndDeletesAccountsWithoutItsPictures()
        {
            ComboxEx.ComboxEx box = new ComboxEx.ComboxEx();
            box.AddItem("13800000001");
            box.AddItem("13800000002");
            box.AddItem("13900000003");
            Panel list = Field<Panel>(box, "DroppanelVector");
            box.Width = 200;   // as a layout resizes it: the list still holds its three rows
            Assert.Equal(3 * 30 + 2, Field<Panel>(box, "Droppanel").Height);
            ComboxEx.ComboxItem second = list.Controls.OfType<ComboxEx.ComboxItem>().Single(i => i.text.Text == "13800000002");

            box.selectItem(second);
            Assert.Equal("13800000002", box.GetText());

            box.DeleteItemByPhoneNum("13800000002");
            Assert.Equal(2, box.itemNum);
            Assert.Equal("", box.GetText());
            Assert.Equal(new[] { "13800000001", "13900000003" }, list.Controls.OfType<ComboxEx.ComboxItem>().Select(i => i.text.Text));
        }

        [Fact]
        public void TickingAnApkRowShadesItAndTellsTheList()
        {
            ApkInstallControl row = new ApkInstallControl(new ApkInstallControl.APKINFO { apkName = "a.apk" });
            ArrayList told = new ArrayList();
            row.CheckedChangedEvent += (sender, isChecked) => told.Add(isChecked);

            row.setChecked(true);
            Assert.Equal(Color.FromArgb(244, 244, 244).ToArgb(), row.BackColor.ToArgb());
            Assert.True(row.ApkInfo.isChecked);

            row.setChecked(false);
            Assert.Equal(Color.Transparent, row.BackColor);
            Assert.Equal(new object[] { true, false }, told.ToArray());
        }

        [Fact]
        public void ClickingASwatchSetsTheScreenshotPenColour()
        {
            LMColorBar bar = new LMColorBar();
            LMLabel swatch = Field<LMLabel>(bar, "lmLabel16");
            Assert.NotEqual(swatch.PaddingColor, bar.labColor.PaddingColor);

            Click(swatch);
            Assert.Equal(swatch.PaddingColor, bar.labColor.PaddingColor);
        }

        [Fact]
        public void InviteListSortsContactsByName()
        {
            RealComCheckBox b = new RealComCheckBox { Texts = "b" };
            RealComCheckBox a = new RealComCheckBox { Texts = "a" };
            ArrayList boxes = new ArrayList { b, a };
            boxes.Sort(new MySorter());
            Assert.Same(a, boxes[0]);
        }
    }
}
