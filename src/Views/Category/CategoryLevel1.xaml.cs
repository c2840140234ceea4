/*
 * A collapsible row for a top-level product category. Its constructor builds a CategoryLevel2 row
 * for every category whose ParentID matches its ID. Those rows build their own children in the
 * same way, so the whole subtree exists before it is shown. Tapping the name sends this category
 * under the "FilterCategory1" message.
 */
using System;
using System.Linq;
using Zalvaren.Dratalio.Mobile.App.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvaren.Dratalio.Mobile.App.Views.Category {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CategoryLevel1 : ContentView {
        mbFasterProductCategory mbRow = new mbFasterProductCategory();
        public CategoryLevel1(mbFasterProductCategory mb) {
            InitializeComponent();
            if (!string.IsNullOrEmpty(mb.IconUrl)) {
                imgIcon.Source = mb.IconUrl;
            }
            lblCategoryName.Text = mb.KategoriAdi;
            mbRow = mb;
            // When the ID is zero or less, no children are looked up and the row has nothing to
            // expand.
            if (mb!=null && mb.ID > 0) {
                foreach (var x in App.ListCategory.Where(x => x.ParentID == mb.ID).ToList()) {
                    slLevel2.Children.Add(new CategoryLevel2(x));
                }
            }
        }
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e) {
            slLevel2.IsVisible = !slLevel2.IsVisible;
            // The arrow image follows the visibility of the child list: down when open, right when
            // closed.
            imgExpandLevel2.Source = slLevel2.IsVisible ? "angle_arrow_down16.png" : "angle_arrow_right16.png";
        }

        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e) {
            // Subscribers receive the category row stored at construction, with this view as the
            // sender.
            MessagingCenter.Send<CategoryLevel1,mbFasterProductCategory>(this, "FilterCategory1", mbRow);
        }
    }
}
