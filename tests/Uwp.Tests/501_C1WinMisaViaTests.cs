using System;
using System.Linq;
using C1.Silverlight.Data;
using Xunit;

// The schedule's storage keeps its rows in the UWP data table (C1.Silverlight.Data, 309_C1's files): the tests
// follow a table through row states, change sets, keys, auto-numbers and its constraints.
public class ScheduleDataTableTests
{
    static DataTable Table()
    {
        var table = new DataTable("Appointments");
        var id = table.Columns.Add("Id", typeof(int));
        id.AutoIncrement = true;
        id.AutoIncrementSeed = 5;
        id.AutoIncrementStep = 2;
        table.Columns.Add("Subject", typeof(string));
        table.PrimaryKey = id;
        return table;
    }

    // New rows are numbered and Added; accepted they are Unchanged with no changes left; an edit makes a row
    // Modified and a removed row comes back in the change set as Deleted.
    [Fact]
    public void RowsCarryTheirStateIntoTheChangeSet()
    {
        var table = Table();
        var first = table.NewRow();
        first["Subject"] = "Meeting";
        table.Rows.Add(first);
        var second = table.NewRow();
        second["Subject"] = "Lunch";
        table.Rows.Add(second);
        Assert.Equal(5, first["Id"]);
        Assert.Equal(7, second["Id"]);
        Assert.Equal(DataRowState.Added, first.RowState);
        Assert.Equal(2, table.GetChanges().Rows.Count);
        Assert.Same(second, table.Rows.Find(7));

        table.AcceptChanges();
        Assert.Equal(DataRowState.Unchanged, first.RowState);
        Assert.Null(table.GetChanges());

        first["Subject"] = "Review";
        second.Delete();
        Assert.Equal(DataRowState.Modified, first.RowState);
        Assert.Single(table.Rows);
        var changes = table.GetChanges();
        Assert.Equal(new[] { DataRowState.Modified, DataRowState.Deleted }, changes.Rows.Select(r => r.RowState));
        Assert.Equal("Lunch", changes.Rows[1]["Subject"]);
    }

    // With constraints on, a repeated key, a null in a column that allows none and a too long text are refused;
    // turning them on over rows that break them throws and leaves them off.
    [Fact]
    public void ConstraintsRefuseBadRows()
    {
        var table = Table();
        table.Columns["Subject"].MaxLength = 4;
        table.EnforceConstraints = true;
        table.Rows.Add(1, "Call");
        Assert.Throws<ArgumentException>(() => table.Rows.Add(1, "Mail"));
        Assert.Throws<ArgumentException>(() => table.Rows[0]["Subject"] = "Too long");

        table.EnforceConstraints = false;
        table.Rows.Add(1, "Mail");
        table.Columns["Subject"].AllowDBNull = false;
        Assert.Throws<ArgumentException>(() => table.EnforceConstraints = true);
        Assert.False(table.EnforceConstraints);
    }

    // ColumnChanging comes before the value is stored and ColumnChanged after, with the row, column and value.
    [Fact]
    public void ColumnChangeEventsWrapAnEdit()
    {
        var table = Table();
        var row = table.Rows.Add(null, "A");
        var seen = "";
        table.ColumnChanging += (s, e) => seen += "changing:" + e.Row[e.Column] + ">" + e.ProposedValue + ";";
        table.ColumnChanged += (s, e) => seen += "changed:" + e.Row[e.Column] + ";";
        row["Subject"] = "B";
        Assert.Equal("changing:A>B;changed:B;", seen);
    }

    // A whole row assigned over an accepted row is refused by a read-only column; the row keeps its values.
    [Fact]
    public void ARefusedItemArrayLeavesTheRowAsItWas()
    {
        var table = Table();
        var row = table.NewRow();
        row["Subject"] = "Meeting";
        table.Rows.Add(row);
        table.AcceptChanges();
        table.Columns["Id"].ReadOnly = true;
        Assert.Throws<InvalidOperationException>(() => row.ItemArray = new object[] { 9, "Review" });
        Assert.Equal(new object[] { 5, "Meeting" }, row.ItemArray);
    }
}

// A recurrence's dates (its exceptions, the bolded days) are kept in a DateList: one entry a day, in order, with the
// nearest day before and after a date.
public class ScheduleDateListTests
{
    [Fact]
    public void DaysAreKeptOnceInOrderWithTheirNeighbours()
    {
        var list = new C1.MisaVia.DateList();
        list.Add(new DateTime(2024, 3, 5, 17, 0, 0));
        list.Add(new DateTime(2024, 3, 1, 9, 0, 0));
        list.Add(new DateTime(2024, 3, 5, 9, 0, 0));

        Assert.Equal(new[] { new DateTime(2024, 3, 1), new DateTime(2024, 3, 5) }, list.Items);
        Assert.True(list.Contains(new DateTime(2024, 3, 5, 12, 0, 0)));
        Assert.Equal(new DateTime(2024, 3, 1), list.GetPreviousDate(new DateTime(2024, 3, 5)));
        Assert.Equal(new DateTime(2024, 3, 1), list.GetPreviousDate(new DateTime(2024, 3, 3)));
        Assert.Equal(DateTime.MinValue, list.GetPreviousDate(new DateTime(2024, 3, 1)));
        Assert.Equal(new DateTime(2024, 3, 5), list.GetNextDate(new DateTime(2024, 3, 1, 10, 0, 0)));
        Assert.Equal(DateTime.MaxValue, list.GetNextDate(new DateTime(2024, 3, 5)));
    }

    [Fact]
    public void AnyOfSeveralDatesIsFoundByItsDay()
    {
        var list = new C1.MisaVia.DateList();
        list.Add(new DateTime(2024, 3, 5));
        Assert.True(list.Contains(new[] { new DateTime(2024, 3, 1), new DateTime(2024, 3, 5, 12, 0, 0) }));
        Assert.True(list.Contains(new System.Collections.Generic.List<DateTime> { new DateTime(2024, 3, 5, 12, 0, 0) }));
        Assert.False(list.Contains(new[] { new DateTime(2024, 3, 6, 12, 0, 0) }));
    }
}

// The schedule's object model (C1.MisaVia). Its storage (MisaViaStorage) can't be made on Linux: its built-in
// statuses, labels and categories read the UWP resources through WinRT's resource manager. The tests take the
// appointments, their recurrence and the formats they are exchanged in without a storage, through the same classes
// the storage and its iCal and XML exchangers use.
public class ScheduleObjectModelTests
{
    static readonly DateTime Monday = new DateTime(2027, 1, 4, 9, 0, 0);

    static C1.MisaVia.Appointment Weekly(int count)
    {
        var master = new C1.MisaVia.Appointment(Monday, TimeSpan.FromHours(1), "Standup");
        var pattern = master.GetRecurrencePattern();
        pattern.RecurrenceType = C1.MisaVia.RecurrenceTypeEnum.Weekly;
        pattern.DayOfWeekMask = C1.MisaVia.WeekDaysEnum.Monday | C1.MisaVia.WeekDaysEnum.Wednesday;
        pattern.Occurrences = count;
        return master;
    }

    // A weekly pattern on two days, ended by a count, gives its days over a four-week range; each day holds an
    // occurrence at the master's time, other days none.
    [Fact]
    public void RecurringAppointmentExpandsOverADayRange()
    {
        var master = Weekly(5);
        var pattern = master.GetRecurrencePattern();
        var days = pattern.GetValidDates(Monday.Date, Monday.Date.AddDays(28), null);
        Assert.Equal(new[] { 0, 2, 7, 9, 14 }.Select(d => Monday.Date.AddDays(d)), days);
        Assert.True(master.IsRecurring);

        var occurrence = pattern.GetOccurrence(Monday.Date.AddDays(9), null);
        Assert.Equal(Monday.AddDays(9), occurrence.Start);
        Assert.Equal(C1.MisaVia.RecurrenceStateEnum.Occurrence, occurrence.RecurrenceState);
        Assert.Equal("Standup", occurrence.Subject);
        Assert.Null(pattern.GetOccurrence(Monday.Date.AddDays(1), null));
        Assert.Null(pattern.GetOccurrence(Monday.Date.AddDays(16), null));
    }

    // An appointment written as the XML exchanger writes each one is read back with its place, text and pattern;
    // a document that is no appointment is refused.
    [Fact]
    public void AppointmentRoundTripsThroughXml()
    {
        var master = Weekly(3);
        master.Location = "Room 1";
        master.Body = "Notes <with> markup & more";
        var doc = new System.Xml.XmlDocument();
        doc.LoadXml(master.ToXml());

        var copy = new C1.MisaVia.Appointment();
        Assert.True(copy.FromXml(doc.DocumentElement));
        Assert.Equal(master.Id, copy.Id);
        Assert.Equal(("Standup", "Room 1", "Notes <with> markup & more"), (copy.Subject, copy.Location, copy.Body));
        Assert.Equal((Monday, Monday.AddHours(1)), (copy.Start, copy.End));
        Assert.True(copy.IsRecurring);
        Assert.Equal(new[] { 0, 2, 7 }.Select(d => Monday.Date.AddDays(d)),
            copy.GetRecurrencePattern().GetValidDates(Monday.Date, Monday.Date.AddDays(28), null));

        doc.LoadXml("<Other/>");
        Assert.False(new C1.MisaVia.Appointment().FromXml(doc.DocumentElement));
    }

    // The iCal exchanger writes a pattern as an RRULE and reads it back into a pattern; a rule of an unknown
    // frequency is refused.
    [Fact]
    public void ICalRuleRoundTripsARecurrence()
    {
        var master = Weekly(3);
        var stream = new System.IO.MemoryStream();
        using (var writer = new System.IO.StreamWriter(stream))
            C1.MisaVia.PatternInfo.WriteReccurrence(writer, master.GetRecurrencePattern());
        string rule = System.Text.Encoding.UTF8.GetString(stream.ToArray()).Trim('\uFEFF', '\r', '\n');
        Assert.StartsWith("RRULE:FREQ=WEEKLY", rule);
        Assert.Contains("COUNT=3", rule);

        var read = new System.Collections.Generic.List<C1.MisaVia.ICalPattern>();
        Assert.True(C1.MisaVia.PatternInfo.ReadPattern(rule.Substring("RRULE:".Length), read));
        var copy = new C1.MisaVia.Appointment(Monday, TimeSpan.FromHours(1));
        var pattern = copy.GetRecurrencePattern();
        read[0].FillPattern(pattern, new C1.MisaVia.CalendarInfo());
        Assert.Equal(new[] { 0, 2, 7 }.Select(d => Monday.Date.AddDays(d)), pattern.GetValidDates(Monday.Date, Monday.Date.AddDays(28), null));

        Assert.False(C1.MisaVia.PatternInfo.ReadPattern("FREQ=FORTNIGHTLY", new System.Collections.Generic.List<C1.MisaVia.ICalPattern>()));
    }

    class Person : System.ComponentModel.INotifyPropertyChanged
    {
        public string Name { get; set; }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged { add { } remove { } }
    }
    class Room { public string Name { get; set; } }

    // A storage's binding source moved from one observable list to another hears the new list only.
    [Fact]
    public void ABindingSourceLeavesTheListItWasMovedFrom()
    {
        var first = new System.Collections.ObjectModel.ObservableCollection<Person> { new Person() };
        var second = new System.Collections.ObjectModel.ObservableCollection<Person>();
        var source = new C1.MisaVia.C1BindingSource(first, "");
        source.DataSource = second;
        int changes = 0;
        source.ListChanged += (s, e) => changes++;
        first.Add(new Person());
        Assert.Equal(0, changes);
        second.Add(new Person());
        Assert.Equal(1, changes);
    }

    // A mapping writes its field on objects of different types in turn, as it reads them.
    [Fact]
    public void AMappingWritesObjectsOfAnotherType()
    {
        var mapping = new C1.MisaVia.MappingInfo(typeof(C1.MisaVia.Appointment), "Subject", false, "") { MappingName = "Name" };
        var person = new Person { Name = "Ann" };
        var room = new Room { Name = "Blue" };
        mapping.SetPropertyValue(person, "Bob");
        mapping.SetPropertyValue(room, "Red");
        Assert.Equal(("Bob", "Red"), (person.Name, room.Name));
    }

    // A row's empty field is read as the mapping's default, as a bound object's is.
    [Fact]
    public void AMappingReadsAnEmptyRowFieldAsItsDefault()
    {
        var table = new DataTable("Appointments");
        table.Columns.Add("Subject", typeof(string));
        var row = table.NewRow();
        table.Rows.Add(row);
        var mapping = new C1.MisaVia.MappingInfo(typeof(C1.MisaVia.Appointment), "Subject", false, "") { MappingName = "Subject" };
        Assert.Equal("", mapping.GetPropertyValue(row));
    }
}

// The UWP schedule's controls (566_C1) need WinRT to be created; the tests reach the platform-free logic they rest
// on: the routed commands their buttons run, the property look-up of the interval grouping and nested setters, the
// weak listeners of the presenters.
public class ScheduleControlLogicTests
{
    class Host { public string Title { get; set; } }
    class DerivedHost : Host { public new int Title { get; set; } public string Extra { get; set; } internal string Hidden { get; set; } }
    class OtherHost : DerivedHost { }

    // A command runs the handler bound to the nearest class on the target's type chain: a derived type's own
    // binding wins over its base's, a type with none uses its base's, and an unbound command finds nothing.
    [Fact]
    public void CommandsRunTheBindingOfTheNearestClass()
    {
        var command = new C1.Xaml.CalviNix("Refresh", typeof(Host));
        var unbound = new C1.Xaml.CalviNix("Unbound", typeof(Host));
        var onBase = new C1.Xaml.CommandBinding(command, (s, e) => { });
        var onDerived = new C1.Xaml.CommandBinding(command, (s, e) => { });
        C1.Xaml.CommandManager.RegisterClassCommandBinding(typeof(Host), onBase);
        C1.Xaml.CommandManager.RegisterClassCommandBinding(typeof(DerivedHost), onDerived);

        Assert.Same(onBase, C1.Xaml.CommandManager.FindClassBinding(command, typeof(Host)));
        Assert.Same(onDerived, C1.Xaml.CommandManager.FindClassBinding(command, typeof(DerivedHost)));
        Assert.Same(onDerived, C1.Xaml.CommandManager.FindClassBinding(command, typeof(OtherHost)));
        Assert.Null(C1.Xaml.CommandManager.FindClassBinding(unbound, typeof(OtherHost)));
        Assert.Null(C1.Xaml.CommandManager.FindClassBinding(command, typeof(string)));
        Assert.Throws<ArgumentNullException>(() => C1.Xaml.CommandManager.RegisterClassCommandBinding(typeof(Host), null));
        Assert.Throws<ArgumentNullException>(() => new C1.Xaml.CommandBinding(null, (s, e) => { }));
    }

    // The grouping and the nested setters find a property by name on the value's type: a property that a derived
    // type hides is its own (no ambiguity), an inherited one is found, a non-public or missing one is not.
    [Fact]
    public void PropertyLookUpTakesTheMostDerivedPublicProperty()
    {
        var hidden = C1.Xaml.Schedule.TypeEx.GetProperty(typeof(OtherHost), "Title");
        Assert.Equal(typeof(int), hidden.PropertyType);
        Assert.Equal(typeof(string), C1.Xaml.Schedule.TypeEx.GetProperty(typeof(Host), "Title").PropertyType);
        Assert.NotNull(C1.Xaml.Schedule.TypeEx.GetProperty(typeof(OtherHost), "Extra"));
        Assert.Null(C1.Xaml.Schedule.TypeEx.GetProperty(typeof(OtherHost), "Hidden"));
        Assert.Null(C1.Xaml.Schedule.TypeEx.GetProperty(typeof(OtherHost), "Missing"));
    }

    class Listener : C1.Xaml.Schedule.ICollectionChangedListener, C1.Xaml.Schedule.IPropertyChangedListener
    {
        public int Collection, Property;
        public void OnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) { Collection++; }
        public void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args) { Property++; }
    }

    // The presenters hear their intervals' and appointments' changes through the weak listeners until they
    // disconnect; a source that raises no changes, or no listener, gives no listener.
    [Fact]
    public void WeakListenersForwardChangesUntilDisconnected()
    {
        var listener = new Listener();
        var intervals = new System.Collections.ObjectModel.ObservableCollection<int>();
        var onIntervals = C1.Xaml.Schedule.WeakCollectionChangedListener.CreateIfNecessary(intervals, listener);
        intervals.Add(1);
        onIntervals.Disconnect();
        intervals.Add(2);
        Assert.Equal(1, listener.Collection);

        var appointment = new C1.MisaVia.Appointment(new DateTime(2027, 1, 4, 9, 0, 0), TimeSpan.FromHours(1), "Standup");
        var onAppointment = C1.Xaml.Schedule.WeakPropertyChangedListener.CreateIfNecessary(appointment, listener);
        appointment.Subject = "Review";
        onAppointment.Disconnect();
        appointment.Subject = "Retro";
        Assert.True(listener.Property > 0);
        var heard = listener.Property;
        appointment.Location = "Room 1";
        Assert.Equal(heard, listener.Property);

        Assert.Null(C1.Xaml.Schedule.WeakCollectionChangedListener.CreateIfNecessary(new System.Collections.Generic.List<int>(), listener));
        Assert.Null(C1.Xaml.Schedule.WeakCollectionChangedListener.CreateIfNecessary(intervals, null));
    }
}

// The schedule's XAML as the build ships it beside the assembly: each address its code loads is a shipped file, and
// each key it reads stands where it looks, with the parts its code looks up by name and type.
public class ScheduleShippedXamlTests
{
    static readonly System.Xml.Linq.XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
    const System.Reflection.BindingFlags All = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic
        | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.DeclaredOnly;

    // The strings a method loads (ldstr and a string token).
    static string[] Literals(System.Reflection.MethodBase m)
    {
        var il = m.GetMethodBody().GetILAsByteArray();
        return Enumerable.Range(0, Math.Max(0, il.Length - 4)).Where(i => il[i] == 0x72 && il[i + 4] == 0x70)
            .Select(i => m.Module.ResolveString(BitConverter.ToInt32(il, i + 1))).ToArray();
    }

    // The type a XAML element names: a using: namespace's, else the Windows runtime's XAML controls.
    static System.Type TypeOf(System.Xml.Linq.XName name)
    {
        var ns = name.NamespaceName;
        var full = ns.StartsWith("using:") ? new[] { ns.Substring(6) + "." + name.LocalName }
            : new[] { "Windows.UI.Xaml.Controls." + name.LocalName, "Windows.UI.Xaml." + name.LocalName };
        return full.SelectMany(n => AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(n))).FirstOrDefault(t => t != null);
    }

    static System.Xml.Linq.XElement Ref(System.Xml.Linq.XAttribute a, System.Collections.Generic.Dictionary<string, System.Xml.Linq.XElement> keyed)
        => a == null || !a.Value.StartsWith("{StaticResource ") ? null : keyed[a.Value.Substring(16).TrimEnd('}')];

    // The control template a style sets, inline or by key, itself or through the styles it is based on.
    static System.Xml.Linq.XElement TemplateOf(System.Xml.Linq.XElement style, System.Collections.Generic.Dictionary<string, System.Xml.Linq.XElement> keyed)
    {
        for (var s = style; s != null; s = Ref(s.Attribute("BasedOn"), keyed))
        {
            var setter = s.Elements().FirstOrDefault(e => (string)e.Attribute("Property") == "Template");
            if (setter != null)
                return Ref(setter.Attribute("Value"), keyed) ?? setter.Descendants().First(e => e.Name.LocalName == "ControlTemplate");
        }
        return null;
    }

    static System.Collections.Generic.Dictionary<string, System.Xml.Linq.XElement> Named(System.Xml.Linq.XElement template)
        => (template?.Descendants() ?? Enumerable.Empty<System.Xml.Linq.XElement>()).Where(e => e.Attribute(X + "Name") != null)
            .ToDictionary(e => (string)e.Attribute(X + "Name"));

    // Each [TemplatePart] of the type is named in the template, as an element of the part's type.
    static void HasParts(System.Type type, System.Xml.Linq.XElement template)
    {
        var named = Named(template);
        foreach (var a in type.GetCustomAttributesData().Where(a => a.AttributeType.Name == "TemplatePartAttribute"))
        {
            var name = (string)a.NamedArguments.Single(n => n.MemberName == "Name").TypedValue.Value;
            var part = (System.Type)a.NamedArguments.Single(n => n.MemberName == "Type").TypedValue.Value;
            Assert.True(named.TryGetValue(name, out var e) && part.IsAssignableFrom(TypeOf(e.Name)), type.Name + ": no part " + name);
        }
    }

    // MisaViarResources loads ms-resource:///Files/C1.Xaml.Schedule/themes/generic.xaml (the file resource at that path
    // in the package) and reads the views' styles, whose template holds the flip view over the loop panel the code casts,
    // and the dialog's, reminders' and appointments' templates; the style selectors read their styles from their own
    // Resources, and the views use them.
    [Fact]
    public void TheThemeDictionaryHoldsWhatTheScheduleReads()
    {
        var address = Literals(typeof(C1.Xaml.Schedule.MisaViarResources).TypeInitializer).Single(s => s.StartsWith("ms-resource:///Files/"));
        var root = System.Xml.Linq.XDocument.Load(System.IO.Path.Combine(AppContext.BaseDirectory, address.Substring(21))).Root;
        var keyed = root.Elements().Where(e => e.Attribute(X + "Key") != null).ToDictionary(e => (string)e.Attribute(X + "Key"));
        var hosts = new System.Collections.Generic.Dictionary<string, System.Type>
        {
            ["EditAppointmentTemplate"] = typeof(C1.Xaml.Schedule.EditAppointmentControl),
            ["ShowRemindersTemplate"] = typeof(Windows.UI.Xaml.Controls.ItemsControl),
            ["IntervalAppointmentTemplate"] = typeof(C1.Xaml.Schedule.IntervalAppointmentPresenter),
        };
        var keys = Literals(typeof(C1.Xaml.Schedule.MisaViarResources).GetMethod("RefreshResources"));
        Assert.Equal(7, keys.Length);
        foreach (var key in keys)
        {
            Assert.True(keyed.TryGetValue(key, out var resource), "no " + key);
            if (resource.Name.LocalName == "Style")
            {
                var target = ((string)resource.Attribute("TargetType")).Split(':');
                Assert.Equal(typeof(C1.Xaml.Schedule.MisaViar), TypeOf(resource.GetNamespaceOfPrefix(target[0]) + target[1]));
                var template = TemplateOf(resource, keyed);
                HasParts(typeof(C1.Xaml.Schedule.MisaViar), template);
                Assert.Contains(Named(template)["PART_FlipView"].Descendants(), e => TypeOf(e.Name) == typeof(C1.Xaml.Calendar.C1LoopPanel)
                    && e.Parent.Parent.Name.LocalName == "ItemsControl.ItemsPanel");
            }
            else
            {
                var host = resource.Descendants().First(e => hosts[key].IsAssignableFrom(TypeOf(e.Name)));
                HasParts(TypeOf(host.Name), host.Element(host.Name.Namespace + (host.Name.LocalName + ".Template"))?.Elements().Single());
            }
        }
        foreach (var selector in new[] { typeof(C1.Xaml.Schedule.DayIntervalStyleSelector), typeof(C1.Xaml.Schedule.TimeSlotStyleSelector) })
        {
            var element = root.Elements().Single(e => TypeOf(e.Name) == selector);
            Assert.Contains(root.Descendants(), e => (string)e.Attribute("ItemContainerStyleSelector") == "{StaticResource " + (string)element.Attribute(X + "Key") + "}");
            var styles = element.Element(element.Name.Namespace + (element.Name.LocalName + ".Resources")).Elements().Single()
                .Elements().Where(e => e.Name.LocalName == "Style").Select(e => (string)e.Attribute(X + "Key")).ToHashSet();
            var read = selector.GetMethods(All).SelectMany(Literals).ToHashSet();
            Assert.Equal(2, read.Count);
            Assert.Subset(styles, read);
        }
    }

    // The edit-appointment dialog and the recurrence choice load their markup from ms-appx:///C1.UWP.Schedule/Xaml/Schedule/
    // (the assembly's folder in the package) and find their named elements in it.
    [Fact]
    public void TheDialogsMarkupIsShippedWhereTheyLoadIt()
    {
        foreach (var type in new[] { typeof(C1.Xaml.Schedule.EditAppointmentControl), typeof(C1.Xaml.Schedule.RecChoiceControl) })
        {
            var literals = Literals(type.GetMethod("InitializeComponent", All));
            var address = literals.Single(s => s.StartsWith("ms-appx:///"));
            var file = System.IO.Path.Combine(AppContext.BaseDirectory, address.Substring(11));
            Assert.True(System.IO.File.Exists(file), address + " is not shipped");
            var names = System.Xml.Linq.XDocument.Load(file).Descendants().Select(e => (string)e.Attribute(X + "Name")).ToHashSet();
            Assert.Subset(names, literals.Where(s => s != address).ToHashSet());
        }
    }
}
