using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using C1.CollectionView;
using Windows.Foundation.Collections;
using Xunit;
using UwpView = C1.UWP.CollectionView.C1CollectionView<UwpCollectionViewTests.Person>;

public class UwpCollectionViewTests
{
    public class Person
    {
        public string Name { get; set; }
        public int Age { get; set; }
    }

    static ObservableCollection<Person> People() => new ObservableCollection<Person>
    {
        new Person { Name = "Cid", Age = 47 },
        new Person { Name = "Ann", Age = 31 },
        new Person { Name = "Bob", Age = 25 },
    };

    static string Names(IList<object> list) => string.Join(" ", list.Cast<Person>().Select(p => p.Name));

    // A XAML list binds the view through WinRT's vector: a sort of the view shows in its items, and the change
    // reaches the vector's listeners.
    [Fact]
    public void SortShowsThroughTheVector()
    {
        var view = new UwpView(People());
        IObservableVector<object> vector = view;
        var changes = new List<CollectionChange>();
        vector.VectorChanged += (s, e) => changes.Add(e.CollectionChange);
        view.SortAsync("Name", SortDirection.Ascending).Wait();
        Assert.Equal("Ann Bob Cid", Names(vector));
        Assert.Contains(CollectionChange.Reset, changes);
    }

    // An item added to the source is reported to the vector as one insert at its index; a removal as one remove.
    [Fact]
    public void SourceChangesBecomeVectorChanges()
    {
        var people = People();
        var view = new UwpView(people);
        IObservableVector<object> vector = view;
        var changes = new List<string>();
        vector.VectorChanged += (s, e) => changes.Add(e.CollectionChange + "@" + e.Index);
        people.Add(new Person { Name = "Dan", Age = 19 });
        people.RemoveAt(0);
        Assert.Equal(new[] { "ItemInserted@3", "ItemRemoved@0" }, changes);
        Assert.Equal("Ann Bob Dan", Names(vector));
    }

    // Moving the current item through WinRT's ICollectionView raises CurrentChanged with the new current item.
    [Fact]
    public void CurrentMovesThroughTheWinRTView()
    {
        var view = new UwpView(People());
        Windows.UI.Xaml.Data.ICollectionView winrt = view;
        object seen = null;
        winrt.CurrentChanged += (s, item) => seen = item;
        Assert.True(winrt.MoveCurrentToLast());
        Assert.Equal("Bob", ((Person)winrt.CurrentItem).Name);
        Assert.Same(winrt.CurrentItem, seen);
    }
}
