// Stand-in for WPFLocalizeExtension's Loc markup extension: the text of its key in the UI culture, through the
// default provider; the key itself when there is none.
using System;
using System.Threading;
using System.Windows.Markup;
using WPFLocalizeExtension.Engine;

namespace WPFLocalizeExtension.Extensions
{
    [MarkupExtensionReturnType(typeof(object))]
    public class LocExtension : MarkupExtension
    {
        public LocExtension()
        {
        }

        public LocExtension(string key)
        {
            Key = key;
        }

        [ConstructorArgument("key")]
        public string Key { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return LocalizeDictionary.GetDefaultProvider(null)?.GetLocalizedObject(Key, null, Thread.CurrentThread.CurrentUICulture) ?? Key;
        }
    }
}
