/*
 * Starts a single-instance WinForms stamping tool and keeps its global hotkey and stamp templates
 * in user settings. Main claims a mutex, sets the browser emulation registry value for this
 * executable, then upgrades and seeds settings. It then calls LoadConfig, so ModKey, HotKey and
 * Selector are filled before Form1 runs. The hotkey helpers map ModKey through CombMods and cast
 * HotKey to Keys before calling the user32 hotkey API for a window handle. Each Selector holds one
 * template and, through Stamp, produces a randomly rotated, rescaled copy of its SVG.
 */
using System;
using System.Linq;
using System.Reflection;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Security.Principal;
using System.Windows.Forms;
using Microsoft.Win32;

using EasyStamper.Properties;

namespace EasyStamper
{
    static class Program
    {
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool RegisterHotKey(IntPtr hWnd, int id, KeyModifiers fsModifiers, Keys vk);
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool UnregisterHotKey(IntPtr hWnd, int id);
        internal const int HOTKEY_ID = 0;
        /// <summary>
        /// Separate id so that CheckHotKey can make and release a probe registration without
        /// touching the live HOTKEY_ID one.
        /// </summary>
        internal const int DMYKEY_ID = 255;

        /// <summary>
        /// Per-user browser emulation key; the value named after this executable sets the mode of
        /// web browser controls hosted in this process.
        /// </summary>
        private static String RegPath
        {
            get
            {
                return @"HKEY_CURRENT_USER\Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION";
            }
        }

        private static String ExeName
        {
            get
            {
                return Path.GetFileName(Application.ExecutablePath);
            }
        }

        internal static Selector[] Selector { get; set; }

        internal static void SaveConfig()
        {
            //保存
            Settings.Default.ModKey = ModKey;
            Settings.Default.HotKey = HotKey;
            Settings.Default.Selector = Selector.Serialize();
            //デフォルト設定として保存
            Settings.Default.Save();
        }
        internal static void LoadConfig()
        {
            //設定の更新
            Settings.Default.Reload();   //読込のためのReload
            ModKey = Settings.Default.ModKey;
            HotKey = Settings.Default.HotKey;
            Selector = Settings.Default.Selector.CreateInstance<Selector[]>();
        }

        /// <summary>
        /// Index into CombMods, so it must be 0 to 3; the setting default 2 selects Alt+Control.
        /// </summary>
        internal static int ModKey { get; set; }
        /// <summary>
        /// Cast straight to Keys, so the character's code must equal the virtual-key code, as it
        /// does for upper-case letters and digits; the default 'H' gives Keys.H.
        /// </summary>
        internal static char HotKey { get; set; }

        [Flags]
        internal enum KeyModifiers
        {
            None = 0x0,
            Alt = 0x1,
            Control = 0x2,
            Shift = 0x4,
            Windows = 0x8
        }

        /// <summary>
        /// 修飾キー組み合わせパターン配列
        /// </summary>
        internal static readonly KeyModifiers[] CombMods = {
            /* 0 */KeyModifiers.Control | KeyModifiers.Shift,
            /* 1 */KeyModifiers.Alt | KeyModifiers.Shift,
            /* 2 */KeyModifiers.Alt | KeyModifiers.Control,
            /* 3 */KeyModifiers.Alt | KeyModifiers.Control | KeyModifiers.Shift
        };

        /// <summary>
        /// With the defaults ModKey 2 and 'H', this registers Ctrl+Alt+H. On failure it tells the
        /// user that the combination is taken and returns false.
        /// </summary>
        internal static bool RegistHotKey(IntPtr Handle)
        {
            bool result = RegisterHotKey(Handle, HOTKEY_ID, CombMods[ModKey], (Keys)HotKey);
            if (!result)
                MessageBox.Show("HotKeyの組み合わせは、既に他のアプリで使用されています。");
            return result;
        }

        internal static bool UnregistHotKey(IntPtr Handle)
        {
            return UnregisterHotKey(Handle, HOTKEY_ID);
        }

        /// <summary>
        /// Unregisters the old combination before registering the new one under the same id, so the
        /// old key stops firing; the new registration's result is not reported.
        /// </summary>
        internal static void ChangeHotKey(IntPtr Handle, int modkey, char hotkey)
        {
            UnregisterHotKey(Handle, HOTKEY_ID);
            RegisterHotKey(Handle, HOTKEY_ID, CombMods[modkey], (Keys)hotkey);
        }

        /// <summary>
        /// Probes the combination by registering it under DMYKEY_ID and releasing it at once; the
        /// result is whether that probe succeeded.
        /// </summary>
        internal static bool CheckHotKey(IntPtr Handle, int modkey, char hotkey)
        {
            bool result = RegisterHotKey(Handle, DMYKEY_ID, CombMods[modkey], (Keys)hotkey);
            UnregisterHotKey(Handle, DMYKEY_ID);
            return result;
        }

        /// <summary>
        /// アプリケーションのメインエントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            //二重起動しない
            using (System.Threading.Mutex mutex = new System.Threading.Mutex(false, Assembly.GetExecutingAssembly().GetCustomAttribute<GuidAttribute>().Value))
            {
                //同じGUIDのMutexが作れるか
                if (mutex.WaitOne(0, false))
                {
                    #region InternetExplorer11 情報記録
                    //IE11情報記録
                    object obj = Registry.GetValue(RegPath, ExeName, null);
                    // Writes the value only when it is missing, is not a DWORD or differs, so
                    // later starts leave the registry unchanged.
                    if (!(obj is int) || (int)obj != 11001)
                    {
                        Registry.SetValue(RegPath, ExeName, 11001, RegistryValueKind.DWord);
                    }
                    #endregion

                    // NeedUpgrade defaults to true, so a fresh settings store pulls values from an
                    // earlier version's store; clearing and saving the flag limits this to one
                    // run.
                    if (Settings.Default.NeedUpgrade)
                    {
                        Settings.Default.Upgrade();
                        Settings.Default.NeedUpgrade = false;
                        Settings.Default.Save();
                    }

                    //設定ファイルから設定XMLをデフォルト値として読み出す
                    if (String.IsNullOrEmpty(Settings.Default.Selector))
                    {
                        // No templates stored yet: eight default selectors with ids 1 to 8 are
                        // created and saved before LoadConfig reads them back.
                        Selector[] selectors = new Selector[8];
                        for (int i = 0; i < 8; i++)
                        {
                            selectors[i] = new Selector(i + 1);
                        }
                        Settings.Default.Selector = selectors.Serialize();
                        //デフォルト設定として保存
                        Settings.Default.Save();
                    }


                    LoadConfig();

                    //フォーム表示
                    Application.Run(new Form1());
                }
            }
        }
    }

    [DataContract]
    public class Selector
    {
        public Selector()
        {
        }
        /// <summary>
        /// Defaults give a circle laid out on 120x120 and drawn at 18x18, with up to 30 degrees of
        /// tilt, no title and an empty SVG, so IsValid starts false.
        /// </summary>
        public Selector(int ID)
        {
            this.SelectorID = ID;
            this.Title = null;
            this.Type = StampType.Circle;
            this.TemplateSize = new System.Drawing.SizeF(120.0F, 120.0F);
            this.StampSize = new System.Drawing.SizeF(18.0F, 18.0F);
            this.Angle = 30.0F;
            this.Fluct = 1.0F;
            this.SVG = string.Empty;
        }
        [IgnoreDataMember]
        public bool IsValid
        {
            get
            {
                return (!String.IsNullOrEmpty(Title) && !String.IsNullOrEmpty(SVG));
            }
        }
        [IgnoreDataMember]
        public string Preview
        {
            get
            {
                //<svg xmlns="http://www.w3.org/2000/svg" version="1.1" width="120" height="120">
                System.Text.RegularExpressions.Regex rexp = new System.Text.RegularExpressions.Regex(@"width=""([\d\.]+)"" height=""([\d\.]+)""");
                // Turns the first width/height pair into a viewBox of the same size so the preview
                // scales to its host; width="120" height="120" becomes viewBox="0 0 120 120".
                return rexp.Replace(SVG, @"viewBox=""0 0 $1 $2""", 1);
            }
        }

        /// <summary>
        /// Builds a randomized copy of SVG for one stamping, or returns null when the svg width,
        /// the svg height or a g element is not found.
        /// </summary>
        [IgnoreDataMember]
        public string Stamp
        {
            get
            {
                System.Random rand = new System.Random();
                string svgText = SVG;
                string w = System.Text.RegularExpressions.Regex.Match(svgText, @"(?<=<svg\s+[^>]*width="")([\d\.]+)(?="")").Value;
                string h = System.Text.RegularExpressions.Regex.Match(svgText, @"(?<=<svg\s+[^>]*height="")([\d\.]+)(?="")").Value;
                string g = System.Text.RegularExpressions.Regex.Match(svgText, @"(?<=<g\b[^>]*)>").Value;
                string d = System.Text.RegularExpressions.Regex.Match(svgText, @"'00.00.00").Value;

                if (string.IsNullOrEmpty(w) | string.IsNullOrEmpty(h) | string.IsNullOrEmpty(g))
                    return null;

                //間引き
                int c = System.DateTime.Now.Millisecond % 100;   //0-99
                // Advances the generator 0 to 99 steps, depending on the current millisecond.
                for (; c > 0; c--) rand.NextDouble();

                double scale = StampSize.Width / TemplateSize.Width;
                double width0 = double.Parse(w, System.Globalization.CultureInfo.InvariantCulture);
                double height0 = double.Parse(h, System.Globalization.CultureInfo.InvariantCulture);
                // Uniform tilt in [-Angle, Angle); with Angle 30, the stamp turns up to 30 degrees
                // either way.
                double angle = (2.0 * rand.NextDouble() - 1.0) * Angle;
                // Canvas side in stamp units: a circle uses the larger side, a square uses the
                // diagonal so that any rotation fits. With 120x120 and scale 18/120 = 0.15, a
                // circle gives 18 and a square gives 169.7056 * 0.15 = 25.45584.
                double pw = this.rounding(((Type == StampType.Circle) ? Math.Max(width0, height0) : Math.Sqrt(width0 * width0 + height0 * height0)) * scale);
                // Both sides become pw, a square canvas. The g transform then scales to stamp
                // size, centres the template by translating (pw / scale - size) / 2 template units
                // (about 24.85 in the square example) and rotates it around the template centre.
                svgText = System.Text.RegularExpressions.Regex.Replace(svgText, @"(?<=<svg\s+[^>]*width="")([\d\.]+)(?="")", pw.ToString(System.Globalization.CultureInfo.InvariantCulture));   //width!  = stamp size
                svgText = System.Text.RegularExpressions.Regex.Replace(svgText, @"(?<=<svg\s+[^>]*height="")([\d\.]+)(?="")", pw.ToString(System.Globalization.CultureInfo.InvariantCulture));  //height = stamp size
                //ijk m00 m01 m10 m11 m20 m21
                //0 0 1 1 0 0
                //scale() → (x*m00+y*m10+m20, x*m01+y*m11+m21)
                //translate() → (x*1+y*0+0, x*0+y*1+0) = (x, y)
                //rotate() → (x*cosA+y*sinA, -x*sinA+y*cosA)
                svgText = System.Text.RegularExpressions.Regex.Replace(svgText, @"(?<=<g\b[^>]*)>", FormattableString.Invariant($" transform=\"scale({scale:0.#####}) translate({(pw / scale - width0) / 2:0.#####},{(pw / scale - height0) / 2:0.#####}) rotate({angle:0.#####},{width0 / 2:0.#####},{height0 / 2:0.#####})\">"));   //transform setting
                if (!string.IsNullOrEmpty(d)) //date stamp
                {
                    //日付印の場合、規則的なズレを抑制する
                    double v1 = fluction(rand, height0);
                    double v2 = fluction(rand, height0);
                    double v3 = fluction(rand, height0);
                    double v4 = fluction(rand, height0);
                    double v5 = fluction(rand, height0);
                    double v6 = fluction(rand, height0);
                    // Gives the tspan nine y values, one for each character of the
                    // apostrophe-prefixed date, with some neighbouring characters sharing one
                    // offset.
                    svgText = System.Text.RegularExpressions.Regex.Replace(svgText, d, $"<tspan y=\"{string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{0},{1},{1},{2},{3},{3},{4},{5}", v1, v2, v3, v4, v5, v6)}\">'{System.DateTime.Today:yy.MM.dd}</tspan>");
                }

                //Stamp Transparant support temporary
                svgText = System.Text.RegularExpressions.Regex.Replace(svgText, @"<rect x=""0"" y=""0"" width=""[\d\.]+"" height=""[\d\.]+"" fill=""#FFFFFF""/>", "");
                return svgText;
            }
        }
        /// <summary>
        /// Vertical offset in template units. With the defaults, it lies within ±1 * 120 / 18 ≈
        /// ±6.67, which the 0.15 scale shrinks to about ±1 on the stamp.
        /// </summary>
        private double fluction(System.Random rand, double h)
        {
            return this.rounding(Fluct * h / StampSize.Height * (2.0 * rand.NextDouble() - 1.0));
        }

        private double rounding(double value, int digit = 5)
        {
            return Math.Round(value, digit, MidpointRounding.AwayFromZero);
        }
        [DataMember(Order = 0)]
        public int SelectorID { get; set; }
        [DataMember(Order = 1)]
        public string Title { get; set; }
        [DataMember(Order = 2)]
        public StampType Type { get; set; }
        [DataMember(Order = 3)]
        public System.Drawing.SizeF TemplateSize { get; set; }
        [DataMember(Order = 4)]
        public System.Drawing.SizeF StampSize { get; set; }
        [DataMember(Order = 5)]
        public float Angle { get; set; }
        [DataMember(Order = 6)]
        public float Fluct { get; set; }
        [DataMember(Order = 7)]
        public string SVG { get; set; }
    }
    /// <summary>
    /// Circle sizes the stamp canvas by the larger side and Square by the diagonal.
    /// </summary>
    public enum StampType
    {
        Circle,
        Square
    }
}
