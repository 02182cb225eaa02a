/*
 * Check the config round trip and the stamp markup built from a fixed 120×120 template whose g
 * group holds a circle and a '00.00.00 date. Seed resets Program's static config and saves it.
 * Because those statics and the saved config are shared, parallel runs are turned off for the
 * assembly.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using EasyStamper;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EasyStamper.Tests
{
    public class ProgramTests
    {
        internal const string Template = "<svg xmlns=\"http://www.w3.org/2000/svg\" version=\"1.1\" width=\"120\" height=\"120\">"
            + "<rect x=\"0\" y=\"0\" width=\"120\" height=\"120\" fill=\"#FFFFFF\"/>"
            + "<g><circle cx=\"60\" cy=\"60\" r=\"55\" fill=\"none\" stroke=\"red\"/><text x=\"60\" y=\"66\">'00.00.00</text></g></svg>";

        /// <summary>
        /// Program.Main と同じく 8 スロットを作り、ホットキー Ctrl+Alt+H と共に保存する
        /// </summary>
        internal static void Seed()
        {
            Program.ModKey = 2;
            Program.HotKey = 'H';
            Program.Selector = Enumerable.Range(1, 8).Select(i => new Selector(i)).ToArray();
            Program.SaveConfig();
        }

        [Fact]
        public void SaveConfig_then_LoadConfig_keeps_the_slots()
        {
            Seed();
            Program.Selector[7].Title = "承認";
            Program.Selector[7].Type = StampType.Square;
            Program.Selector[7].StampSize = new SizeF(20F, 10F);
            Program.Selector[7].SVG = Template;
            Program.SaveConfig();
            // Dropping the array makes the assertions depend only on what LoadConfig reads back.
            Program.Selector = null;

            Program.LoadConfig();

            Selector loaded = Program.Selector[7];
            Assert.Equal(8, Program.Selector.Length);
            // The eighth slot's SelectorID is 8 because Seed numbers the slots 1 to 8 from
            // Enumerable.Range.
            Assert.Equal(new object[] { 8, "承認", StampType.Square, new SizeF(20F, 10F), Template },
                new object[] { loaded.SelectorID, loaded.Title, loaded.Type, loaded.StampSize, loaded.SVG });
        }

        [Theory]
        [InlineData(StampType.Circle, "18", "translate(0,0)")]
        [InlineData(StampType.Square, "25.45585", "translate(24.85283,24.85283)")]
        [InlineData(StampType.Square, "25.45585", "translate(24.85283,24.85283)", "de-DE")]
        public void Stamp_scales_tilts_and_dates_the_template(StampType type, string size, string translate, string culture = "")
        {
            Selector selector = new Selector(1) { Title = "日付印", Type = type, SVG = Template };
            CultureInfo current = CultureInfo.CurrentCulture;
            // An empty name gives the invariant culture. Under de-DE, a culture-dependent
            // formatter would write 25,45585, so the shared expected strings require number output
            // that ignores the culture.
            CultureInfo.CurrentCulture = new CultureInfo(culture);

            string stamp = selector.Stamp;
            // Restored before the asserts, so a failing assert does not leave de-DE set for later
            // tests.
            CultureInfo.CurrentCulture = current;

            Assert.Contains($"width=\"{size}\" height=\"{size}\"", stamp);
            // 0.15 is 18 / 120, the output size over the template width. The rotation angle may be
            // any value but must turn about 60,60, half of 120.
            Assert.Matches($@"<g transform=""scale\(0\.15\) {translate.Replace("(", @"\(").Replace(")", @"\)")} rotate\(-?[\d.]+,60,60\)"">", stamp);
            // Expects nine comma-separated y values, as many as the nine characters of 'yy.MM.dd,
            // with today's date in place of the placeholder.
            Assert.Matches($@"<tspan y=""([-\d.E]+,){{8}}[-\d.E]+"">'{DateTime.Today:yy.MM.dd}</tspan>", stamp);
            Assert.DoesNotContain("'00.00.00", stamp);
            Assert.DoesNotContain("#FFFFFF", stamp);
        }

        [Fact]
        public void Stamp_is_null_for_a_template_without_g()
        {
            // Without a g element, Stamp returns null, which CopyStamp treats as nothing to copy.
            Selector selector = new Selector(1) { Title = "印", SVG = "<svg width=\"120\" height=\"120\"><circle r=\"5\"/></svg>" };

            Assert.Null(selector.Stamp);
        }

        [Fact]
        public void Preview_turns_the_first_size_into_a_viewBox()
        {
            Selector selector = new Selector(1) { SVG = Template };

            // Only the first width and height pair becomes a viewBox; the rect's own width and
            // height stay as written.
            Assert.StartsWith("<svg xmlns=\"http://www.w3.org/2000/svg\" version=\"1.1\" viewBox=\"0 0 120 120\">"
                + "<rect x=\"0\" y=\"0\" width=\"120\" height=\"120\"", selector.Preview);
        }
    }
}
