using System;
using System.Data.Entity.Core.Objects;
using System.Reflection;
using C1.Data.ClientDb;
using C1.LiveLinq;
using C1.LiveLinq.LiveViews;
namespace C1.Data.Entities
{
    /// <summary>
    /// This is the implementation of the <see cref="EntityClientScope"/> for use with the EF framework. It provides an entry point to
    /// Live Queries and Live Views, using EF Database Contexts to store data from queries where appropriate.
    /// </summary>
    public class EntityClientScope : ClientScope
    {
        /// <summary>
        /// Gets associated live cache. Also available as <see cref="ClientScope.ClientCache"/> on generic <see cref="ClientScope"/> base class.
        /// </summary>
        public new EntityClientCache ClientCache
        {
            get { return (EntityClientCache)base.ClientCache; }
        }

        internal ObjectContext EntityContext
        {
            get { return this.ClientCache.ObjectContext; }
        }


        /// <summary>
        /// Initializes an instance of the <see cref="EntityClientScope"/> This will usually be instantiated through
        /// the <see cref="EntityClientCache"/>.
        /// </summary>
        /// <param name="clientCache">The cache for this scope</param>
        public EntityClientScope(EntityClientCache clientCache)
            : base(clientCache)
        {
        }

        /// <summary>
        /// Creates a live view of all objects of a specified type (and subtype) found in context.
        /// </summary>
        /// <typeparam name="T">Type of elements in the view.</typeparam>
        public ClientView<T> GetItems<T>()
        {
            return this.GetItems<T>(null);
        }

        /// <summary>
        /// Creates a live view of all objects of a specified type (and subtype) found in context.
        /// </summary>
        /// <typeparam name="T">Type of elements in the view.</typeparam>
        /// <param name="entitySetName">The entity set name.</param>
        public ClientView<T> GetItems<T>(string entitySetName)
        {
            this.ThrowIfDisposed();
            // Without a set name, the set is resolved from the default container by the element
            // type, so null and empty behave the same.
            if (string.IsNullOrEmpty(entitySetName))
            {
                entitySetName = ClientCache.GetEntitySet(this.EntityContext.DefaultContainerName, typeof(T)).Name;
            }

            var baseQuery = new EntityQuery<T>(this.ClientCache.ContextDatabase, entitySetName);
            // The view is obtained through the scope's view lookup, so repeated requests for the
            // same query can share a view, and it is then tied to this scope.
            return EntityFrameworkExtensions.WithEntityScope<T>(this.GetOrCreateView<T>(baseQuery), this);
        }

        internal ClientView<T> GetEntitiesLateBound<T>(string entitySetName)
        {
            return this.GetItems<T>(entitySetName);
        }


        /// <summary>
        /// The element type is known only at runtime, so the generic method is found by reflection
        /// and invoked with the CLR type of the named set.
        /// </summary>
        internal View GetLateBoundView(string entitySetName)
        {
            this.ThrowIfDisposed();
            var clrType = this.ClientCache.GetEntityType(entitySetName);
            // The method name string must match the internal method above; renaming that method
            // breaks this lookup at runtime.
            return (View)
                (GetType()
                .GetMethod("GetEntitiesLateBound", BindingFlags.NonPublic | BindingFlags.Instance)
                .MakeGenericMethod(new[] { clrType })
                .Invoke(this, new object[] { entitySetName })
                );
        }

        private class ObjectContextItemFactory<T0> : ItemFactory<T0>
            where T0 : class
        {
            private System.Data.Entity.Core.Objects.ObjectContext _context;

            public ObjectContextItemFactory(System.Data.Entity.Core.Objects.ObjectContext context)
            {
                this._context = context;
            }

            public override T0 Create()
            {
                // New items are created through the object context so that they match the types
                // the context materializes.
                return this._context.CreateObject<T0>();
            }
        }

        /// <summary>
        /// Value types cannot be created by the object context, so they get no factory and null is
        /// returned.
        /// </summary>
        internal override ItemFactory<T> CreateItemFactory<T>()
        {
            if (typeof(T).IsValueType)
                return null;
            // The factory type is closed over T by reflection because T carries no class
            // constraint here, while the factory requires one.
            return typeof(ObjectContextItemFactory<>).MakeGenericType(typeof(T)).CreateInstance<ItemFactory<T>>(this.EntityContext);
        }
    }
}
