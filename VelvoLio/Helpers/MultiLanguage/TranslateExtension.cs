/*
 * XAML markup extension that turns its Text key into a localized string. Each instance takes its
 * culture from ILocalize when it is created, then looks the key up through one lazily built
 * ResourceManager over the assembly's Resource resources. A null key yields an empty string, and
 * an unknown key yields the key itself.
 */
using VelvoLio.Resources;
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoLio.Helpers.MultiLanguage
{
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        readonly CultureInfo ci;
        const string ResourceId = "VelvoLio.Resources.Resource";

        public TranslateExtension()
        {
            ci = DependencyService.Get<ILocalize>().GetCurrentCultureInfo(App.defaulLanguage);
        }

        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
            {
                return "";
            }

            var translation = ResMgr.Value.GetString(Text, ci);
            if (translation == null)
            {
                translation = Text; // HACK: returns the key, which GETS DISPLAYED TO THE USER
            }
            return translation;
        }
        /// <summary>
        /// Built on the first ProvideValue call and shared by every instance afterwards.
        /// </summary>
        static readonly Lazy<ResourceManager> ResMgr = new Lazy<ResourceManager>(
            () => new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly)); 
    }
}
