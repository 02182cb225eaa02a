/*
 * Just before each save, every setting is reassigned its own current value, which marks all of
 * them as changed, and only then does the base handler continue the save.
 */
using System.ComponentModel;
using System.Configuration;

namespace EasyStamper.Properties
{
    internal sealed partial class Settings
    {
        /// <summary>
        /// Mono の設定プロバイダーは、一度も保存されず変更もされていない既定値を空の値で書き出すため、
        /// 保存の前に全設定を変更済みにしておく
        /// </summary>
        protected override void OnSettingsSaving(object sender, CancelEventArgs e)
        {
            foreach (SettingsProperty property in this.Properties)
            {
                this[property.Name] = this[property.Name];
            }
            base.OnSettingsSaving(sender, e);
        }
    }
}
