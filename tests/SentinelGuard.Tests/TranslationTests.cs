/*
 * Starts the program with the Japanese locale written to app.local and checks that the main form
 * and the OK alert dialog show Japanese text.
 */
using Seal.STranslator;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SentinelGuard.Tests
{
    public class TranslationTests
    {
        [Fact]
        public void WithLocaleJapaneseTheFormsComeUpInJapanese()
        {
            using var window = new Window(locale: ELocale.Japanese);
            Assert.Equal("開始", window.Do(() => window.Find<Button>("buttonStart").Text));

            // ClickLater is used because FormAlert opens modally.
            window.ClickLater("buttonOKAlert");
            var dialog = window.Dialog("FormAlert");
            Assert.Equal("OKアラート", window.Do(() => dialog.Text));
            window.Click("buttonCancel", dialog);
            Window.Until(() => !window.OpenForms().Contains(dialog));
        }
    }
}
