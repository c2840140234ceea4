/*
 * A collapsible second-level category row. It adds a CategoryLevel3 child for each category in
 * App.ListCategory whose ParentID equals this row's ID. It sends its category under
 * "FilterCategory2" when tapped. Unlike level 1, it does not check that the ID is positive before
 * looking up children.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Zalvaren.Dratalio.Mobile.App.Models;

namespace Zalvaren.Dratalio.Mobile.App.Views.Category {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CategoryLevel2 : ContentView {
        mbFasterProductCategory mbRow = new mbFasterProductCategory();
        public CategoryLevel2(mbFasterProductCategory mb) {
            InitializeComponent();
            if (!string.IsNullOrEmpty(mb.IconUrl)) {
                imgIcon.Source = mb.IconUrl;
            }
            lblCategoryName.Text = mb.KategoriAdi;
            mbRow = mb;
            // App.ListCategory is scanned once per row, so building the tree costs one full pass
            // over the list for every category shown.
            foreach (var x in App.ListCategory.Where(x => x.ParentID == mb.ID).ToList()) {
                slLevel3.Children.Add(new CategoryLevel3(x));
            }
        }
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e) {
            // Each tap toggles the child list, and the arrow image then follows the new state.
            slLevel3.IsVisible =!slLevel3.IsVisible;
            imgExpandLevel3.Source = slLevel3.IsVisible ? "angle_arrow_down16.png" : "angle_arrow_right16.png";
        }

        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e) {
            MessagingCenter.Send<CategoryLevel2,mbFasterProductCategory>(this, "FilterCategory2", mbRow);
        }
    }
}
