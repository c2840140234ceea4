/*
 * A collapsible third-level category row. It adds a CategoryLevel4 child for each category in
 * App.ListCategory whose ParentID equals this row's ID. When its name is tapped, it sends its
 * category under "FilterCategory3".
 */
using System;
using System.Linq;
using Zalvaren.Dratalio.Mobile.App.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvaren.Dratalio.Mobile.App.Views.Category {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CategoryLevel3 : ContentView {
        mbFasterProductCategory mbRow = new mbFasterProductCategory();
        public CategoryLevel3(mbFasterProductCategory mb) {
            InitializeComponent();
            if (!string.IsNullOrEmpty(mb.IconUrl)) {
                imgIcon.Source = mb.IconUrl;
            }
            lblCategoryName.Text = mb.KategoriAdi;
            mbRow = mb;
            // The filter is evaluated when the row is built, so categories added to
            // App.ListCategory later do not appear here.
            foreach (var x in App.ListCategory.Where(x => x.ParentID == mb.ID).ToList()) {
                slLevel4.Children.Add(new CategoryLevel4(x));
            }
        }
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e) {
            // The down arrow shows when the level-4 list is open, and the right arrow when it is
            // closed.
            slLevel4.IsVisible = !slLevel4.IsVisible;
            imgExpandLevel4.Source = slLevel4.IsVisible ? "angle_arrow_down16.png" : "angle_arrow_right16.png";
        }

        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e) {
            MessagingCenter.Send<CategoryLevel3,mbFasterProductCategory>(this, "FilterCategory3", mbRow);
        }
    }
}
