using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity.Core.Objects.DataClasses;
using C1.LiveLinq;
using C1.LiveLinq.LiveViews;
using C1.LiveLinq.LiveViews.Relation;
using C1.LiveLinq.Utils.DataBinding;

namespace C1.Data.Entities
{
	/// <summary>
	/// Contains extension methods for types in the <A href="http://msdn.microsoft.com/en-us/library/system.data.entity.core.aspx">System.Data.Entity.Core</A> that are related to DataManager.
	/// </summary>
	public static class EntityFrameworkExtensions
	{
		/// <summary>
		/// Gets a <see cref="View"/> for a given <see cref="EntityCollection{TEntity}"/> object.
		/// </summary>
		/// <param name="entities">The entities to collect.</param>
		/// <typeparam name="T">The type of the entities.</typeparam>
		/// <returns>A <see cref="View"/> that represents the entities.</returns>
		public static View<T> AsLive<T>(this EntityCollection<T> entities) where T: class,IEntityWithRelationships
		{
			// The binding list from IListSource drives the view; the updater replaces its default
			// add and remove handling.
			Argument.NotNull(entities, "entities");
			var list = (IBindingList)((IListSource)entities).GetList();
			var view = list.AsLive<T>();
            var op = (BaseDataView<T>)view.RootOp;
			// Replaces the view's default updater so adds go through the EntityCollection and can
			// load it first.
			op._updater = new EntityCollectionUpdater<T>(op, list, entities);
			return view;
		}

		private class EntityCollectionUpdater<T> : BaseDataView<T>.BindingListUpdater where T : class, IEntityWithRelationships
		{
			EntityCollection<T> _entities;
			IBindingList _entityList;
			bool _relatedEndLoaded;

			public EntityCollectionUpdater(BaseDataView<T> source, IBindingList target, EntityCollection<T> entities)
				: base(source, target)
			{
				this._entities = entities;
				this._entityList = (IBindingList)((IListSource)entities).GetList();
			}

			/// <summary>
			/// CreateSourceQuery throws InvalidOperationException when the related end cannot be
			/// queried, for example on a detached owner; that means nothing to load.
			/// </summary>
			private bool CanCreateSourceQuery()
			{
				try
				{
					_entities.CreateSourceQuery();
					return true;
				}
				catch(InvalidOperationException)
				{
					return false;
				}
			}

			public override void PrepareForAdd()
			{
				// Loading is tried once per updater, before the first add, so a new item is not
				// added to an unloaded related end.
				if(!_relatedEndLoaded)
				{
					if(!_entities.IsLoaded && CanCreateSourceQuery())
						_entities.Load();
					_relatedEndLoaded = true;
				}
				base.PrepareForAdd();
			}

			public override void AddNew(ViewImpl.ItemAddingOutput output)
			{
                var instance = _entityList.AddNew();
				((ICancelAddNew)_entityList).EndNew(_entityList.IndexOf(instance));
                // Cancelling the add removes the committed item from the entity list again.
                output.Cancel = (Action)(()=>_entityList.Remove(instance));
			}
		}

		/// <summary>
		/// Gets a Collection View for a given <see cref="EntityCollection{TEntity}"/> object.
		/// </summary>
		/// <param name="entities">The entities to collect.</param>
		/// <typeparam name="T">The type of the entities.</typeparam>
		/// <returns>A Collection View that represents the entities.</returns>
		public static ICollectionView AsCollectionView<T>(this EntityCollection<T> entities) where T : class,IEntityWithRelationships
		{
			Argument.NotNull(entities, "entities");
			return new C1CollectionView<T>(new EntityCollectionSource<T>(entities), null);
		}

		internal static View<T> WithEntityScope<T>(this View<T> view, EntityClientScope scope)
		{
			Argument.NotNull(view, "view");
			Argument.NotNull(scope, "scope");
			((C1.LiveLinq.LiveViews.ViewImpl)view.RootOp).UseItemFactory(scope);
			return view;
		}

		internal static ClientView<T> WithEntityScope<T>(this ClientView<T> view, EntityClientScope scope)
		{
			Argument.NotNull(view, "view");
			Argument.NotNull(scope, "scope");
			((C1.LiveLinq.LiveViews.ViewImpl)view.Root).UseItemFactory(scope);
			return view;
		}

		/// <summary>
		/// Gets a <see cref="View"/> for a given <see cref="ICollection{T}"/> object.
		/// The collection is expected to be <see cref="EntityCollection{TEntity}"/>.
		/// </summary>
		/// <param name="pocoCollection">The entities to collect.</param>
		/// <typeparam name="T">The type of the entities.</typeparam>
		/// <returns>A <see cref="View"/> that represents the entities.</returns>
		public static View<T> AsLive<T>(this ICollection<T> pocoCollection, EntityClientScope scope) where T : class
		{
			Argument.NotNull(pocoCollection, "pocoCollection");
			Argument.NotNull(scope, "scope");

			// The list is obtained through IListSource, so only EntityCollection instances are
			// accepted; other collections throw ArgumentException.
			if (!ReflectionExtensions.IsOfGenericType(pocoCollection.GetType(), typeof(EntityCollection<>)))
				throw new ArgumentException(EMData.POCO_EntityCollectionExpected, "pocoCollection");

			var pocoList = (IBindingList)((IListSource)pocoCollection).GetList();
			var view = pocoList.AsLive<T>();

			var op = (BaseDataView<T>)view.RootOp;
			op._updater = new PocoCollectionUpdater<T>(op, pocoList, scope);
			return view;
		}

		private class PocoCollectionUpdater<T> : BaseDataView<T>.BindingListUpdater where T : class
		{
			EntityClientScope scope;

			public PocoCollectionUpdater(BaseDataView<T> source, IBindingList target, EntityClientScope scope)
				: base(source, target)
			{
				this.scope = scope;
			}

			public override void AddNew(ViewImpl.ItemAddingOutput output)
			{
				// New items are created through the scope's context, so POCO proxies are made
				// instead of plain instances.
				T instance = this.scope.EntityContext.CreateObject<T>();

				_list.Add(instance);

				output.Cancel = (Action)(() => _list.Remove(instance));
			}
		}
	}
}
