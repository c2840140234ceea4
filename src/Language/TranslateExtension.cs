using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvaren.Dratalio.Mobile.App.Language
{
    /// <summary>
    /// {Translate key} in XAML: the text of the key in ApplicationResource for
    /// ApplicationResource.Culture (the language the user chose). The service provider is not
    /// used, so code may pass null.
    /// </summary>
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return ApplicationResource.ResourceManager.GetString(Text, ApplicationResource.Culture);
        }
    }
}
