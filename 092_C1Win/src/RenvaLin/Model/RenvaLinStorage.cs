// The Gantt view's data storage, written from its callers (C1.Win.RenvaLin.FieldsAndConstructor.cs creates it with the view as
// its site; RenvaLin.DataStorage returns it; ResourceStorage is built on it); no part declares it. It is the
// scheduler's StorageComponent (501) holding the view's storages: the resource storage is the one 092 has.
using C1.MisaVia;
using C1.Win.RenvaLin;

namespace C1.GanttView
{
	/// <summary>The storages that bind the Gantt view's data to data sources.</summary>
	public class RenvaLinStorage : StorageComponent
	{
		readonly RenvaLin _view;
		readonly ResourceStorage _resourceStorage;

		internal RenvaLinStorage(RenvaLin view)
		{
			_view = view;
			_resourceStorage = new ResourceStorage(this, view);
		}

		/// <summary>The view the storages belong to.</summary>
		public RenvaLin GanttView
		{
			get { return _view; }
		}

		/// <summary>The storage of the resources.</summary>
		public ResourceStorage ResourceStorage
		{
			get { return _resourceStorage; }
		}
	}
}
