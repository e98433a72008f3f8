using System.IO;
using System.Text;
using PelveRex;
using Xunit;

namespace Tests
{
    public class BlessingSmsLogicTests
    {
        [Fact]
        public void ReadsCategoriesIntoPagesAsTheGreetingWindowListsThem()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "category新年\r\n1.新年快乐\r\n2.万事如意\r\n3.身体健康\r\ncategory生日\r\n1.生日快乐\r\n2.天天开心\r\n\r\n", Encoding.GetEncoding("GB2312"));
            BlessingSmsLogic logic = new BlessingSmsLogic();
            logic.EveryPageNum = 2;
            logic.readAllSms(file);
            File.Delete(file);

            Assert.Equal(new object[] { "新年", "生日" }, logic.ListSorted.ToArray());
            Assert.Equal(2, logic.getPagesByCategory("新年"));
            Assert.Equal(new object[] { "新年快乐", "万事如意" }, logic.getSms("新年", 0).ToArray());
            Assert.Equal(new object[] { "身体健康" }, logic.getSms("新年", 1).ToArray());
        }

        // A greeting file whose last category ends part-way through a page, with no category line after it.
        [Theory]
        [InlineData(2, 2)]
        [InlineData(4, 1)]
        public void KeepsTheTextsOfTheLastCategoryAfterItsLastWholePage(int pageSize, int pages)
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "category新年\r\n1.新年快乐\r\n2.万事如意\r\n3.身体健康\r\n", Encoding.GetEncoding("GB2312"));
            BlessingSmsLogic logic = new BlessingSmsLogic();
            logic.EveryPageNum = pageSize;
            Assert.NotNull(logic.readAllSms(file));
            File.Delete(file);

            Assert.Equal(pages, logic.getPagesByCategory("新年"));
            Assert.Contains("身体健康", logic.getSms("新年", pages - 1).ToArray());
        }
    }
}
