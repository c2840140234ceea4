/*
 * The leaf row of the category tree. It shows an optional icon and the category name, and it
 * builds no child rows. Tapping the name sends its category under "FilterCategory4".
 */
using System;
using Zalvaren.Dratalio.Mobile.App.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvaren.Dratalio.Mobile.App.Views.Category {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CategoryLevel4 : ContentView {
        mbFasterProductCategory mbRow = new mbFasterProductCategory();
        public CategoryLevel4(mbFasterProductCategory mb) {
            InitializeComponent();
            if (!string.IsNullOrEmpty(mb.IconUrl)) {
                imgIcon.Source = mb.IconUrl;
            }
            lblCategoryName.Text = mb.KategoriAdi;
            mbRow = mb;
        }
        /// <summary>
        /// The expand tap does nothing at this level, because the row has no child list to show.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e) {
        }

        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e) {
            // The category is sent with this view as the sender, so subscribers can tell which
            // level raised it.
            MessagingCenter.Send<CategoryLevel4,mbFasterProductCategory>(this, "FilterCategory4", mbRow);
        }
    }
}
