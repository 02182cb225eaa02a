/*
 * Drive Form1 against the seeded config. Showing the form runs Load and selects slot 0. A typed
 * title is then either saved by the Save button and read back by a fresh LoadConfig after the
 * array is dropped, or discarded by Revert, which reloads the seeded slot.
 */
using Xunit;

namespace EasyStamper.Tests
{
    public class Form1Tests
    {
        [Fact]
        public void Save_stores_an_edited_slot()
        {
            ProgramTests.Seed();
            using (Form1 form = new Form1())
            {
                form.Show();
                form.textTitle.Text = "検印";
                form.buttonSave.PerformClick();
                form.Close();
            }
            Program.Selector = null;

            Program.LoadConfig();

            Assert.Equal("検印", Program.Selector[0].Title);
        }

        [Fact]
        public void Revert_drops_an_unsaved_edit()
        {
            ProgramTests.Seed();
            using (Form1 form = new Form1())
            {
                form.Show();
                form.textTitle.Text = "未保存";
                form.buttonRevert.PerformClick();

                Assert.Equal("", form.textTitle.Text);
                form.Close();
            }
        }
    }
}
