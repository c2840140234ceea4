// Small working replacement for DLToolkit.Forms.Controls.FlowListView: a ListView laying FlowItemsSource out in rows of FlowColumnCount cells.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Input;
using Xamarin.Forms;

namespace DLToolkit.Forms.Controls
{
    /// <summary>How the cells of a short last row use the free columns.</summary>
    public enum FlowColumnExpand
    {
        /// <summary>Cells keep their column; the rest of the row stays empty.</summary>
        None,
        /// <summary>The cells of the row share the whole row width evenly.</summary>
        Proportional
    }

    /// <summary>
    /// The rows are the ListView's own items: ItemsSource is a list of rows (each an IList of
    /// FlowItemsSource items) and ItemTemplate makes for each row a ViewCell whose View is a Grid
    /// with one view per item, built from FlowColumnTemplate with the item as its BindingContext.
    /// Each item view gets a TapGestureRecognizer (added after the template's own) that executes
    /// FlowItemTappedCommand with the item.
    /// </summary>
    public class FlowListView : ListView
    {
        public static readonly BindableProperty FlowItemsSourceProperty =
            BindableProperty.Create(nameof(FlowItemsSource), typeof(IList), typeof(FlowListView), null,
                propertyChanged: (b, o, n) => ((FlowListView)b).OnFlowItemsSourceChanged(o as IList, n as IList));

        public static readonly BindableProperty FlowColumnTemplateProperty =
            BindableProperty.Create(nameof(FlowColumnTemplate), typeof(DataTemplate), typeof(FlowListView), null,
                propertyChanged: (b, o, n) => ((FlowListView)b).BuildRows());

        public static readonly BindableProperty FlowColumnCountProperty =
            BindableProperty.Create(nameof(FlowColumnCount), typeof(int), typeof(FlowListView), 1,
                propertyChanged: (b, o, n) => ((FlowListView)b).BuildRows());

        public static readonly BindableProperty FlowColumnExpandProperty =
            BindableProperty.Create(nameof(FlowColumnExpand), typeof(FlowColumnExpand), typeof(FlowListView), FlowColumnExpand.None,
                propertyChanged: (b, o, n) => ((FlowListView)b).BuildRows());

        public static readonly BindableProperty FlowItemTappedCommandProperty =
            BindableProperty.Create(nameof(FlowItemTappedCommand), typeof(ICommand), typeof(FlowListView), null);

        public FlowListView()
        {
            ItemTemplate = new DataTemplate(() => new FlowRowCell(this));
        }

        /// <summary>The items to show; the assigned instance is kept and returned as is.</summary>
        public IList FlowItemsSource
        {
            get => (IList)GetValue(FlowItemsSourceProperty);
            set => SetValue(FlowItemsSourceProperty, value);
        }

        /// <summary>Template of one cell (a View); its BindingContext is the cell's item.</summary>
        public DataTemplate FlowColumnTemplate
        {
            get => (DataTemplate)GetValue(FlowColumnTemplateProperty);
            set => SetValue(FlowColumnTemplateProperty, value);
        }

        public int FlowColumnCount
        {
            get => (int)GetValue(FlowColumnCountProperty);
            set => SetValue(FlowColumnCountProperty, value);
        }

        public FlowColumnExpand FlowColumnExpand
        {
            get => (FlowColumnExpand)GetValue(FlowColumnExpandProperty);
            set => SetValue(FlowColumnExpandProperty, value);
        }

        /// <summary>Executed with the item when one of its cells is tapped.</summary>
        public ICommand FlowItemTappedCommand
        {
            get => (ICommand)GetValue(FlowItemTappedCommandProperty);
            set => SetValue(FlowItemTappedCommandProperty, value);
        }

        void OnFlowItemsSourceChanged(IList oldItems, IList newItems)
        {
            if (oldItems is INotifyCollectionChanged oldNotifier)
                oldNotifier.CollectionChanged -= OnFlowItemsCollectionChanged;
            if (newItems is INotifyCollectionChanged newNotifier)
                newNotifier.CollectionChanged += OnFlowItemsCollectionChanged;
            BuildRows();
        }

        void OnFlowItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => BuildRows();

        /// <summary>Splits FlowItemsSource into rows of FlowColumnCount items and hands them to the ListView.</summary>
        void BuildRows()
        {
            var items = FlowItemsSource;
            if (items == null)
            {
                ItemsSource = null;
                return;
            }
            int columns = FlowColumnCount < 1 ? 1 : FlowColumnCount;
            var rows = new List<IList>();
            List<object> row = null;
            foreach (var item in items)
            {
                if (row == null || row.Count == columns)
                {
                    row = new List<object>(columns);
                    rows.Add(row);
                }
                row.Add(item);
            }
            ItemsSource = rows;
        }

        /// <summary>Builds the Grid of one row: one view per item from FlowColumnTemplate.</summary>
        internal View CreateRowView(IList row)
        {
            var grid = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
            if (row == null || FlowColumnTemplate == null)
                return grid;

            int columns = FlowColumnCount < 1 ? 1 : FlowColumnCount;
            if (FlowColumnExpand == FlowColumnExpand.Proportional && row.Count > 0 && row.Count < columns)
                columns = row.Count;
            for (int i = 0; i < columns; i++)
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            for (int i = 0; i < row.Count; i++)
            {
                var item = row[i];
                var view = (View)FlowColumnTemplate.CreateContent();
                view.BindingContext = item;
                var tap = new TapGestureRecognizer();
                tap.Tapped += (s, e) => OnItemTapped(item);
                view.GestureRecognizers.Add(tap);
                Grid.SetColumn(view, i);
                grid.Children.Add(view);
            }
            return grid;
        }

        void OnItemTapped(object item)
        {
            var command = FlowItemTappedCommand;
            if (command != null && command.CanExecute(item))
                command.Execute(item);
        }

        sealed class FlowRowCell : ViewCell
        {
            readonly FlowListView _owner;

            public FlowRowCell(FlowListView owner) => _owner = owner;

            protected override void OnBindingContextChanged()
            {
                base.OnBindingContextChanged();
                View = _owner.CreateRowView(BindingContext as IList);
            }
        }
    }
}
