/*
 * Collection editor for the ZoomPolicies of C1Zoom, C1ZoomPanel and C1ApplicationZoom. It lists
 * the component's library policies first, sorted by type name and replaced by any instance of the
 * same type already in the collection, then the custom ones; library policies are labeled and
 * cannot be removed. Types offered for adding are public, concrete custom policy types with a
 * public parameterless constructor from outside the library's assembly, and when none exist a
 * message-showing type is offered instead.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel.Design;
using C1.Win.TouchToolKit.Resources;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using System.Collections;

namespace C1.Win.TouchToolKit.Design
{
    using SR = SR<C1.Win.TouchToolKit.Resources.Resource>;

    internal class GcZoomPolicyCollectionEditor : CollectionEditor
    {
        public GcZoomPolicyCollectionEditor(Type type)
            : base(type)
        { }

        /// <summary>
        /// Builds the add list from the host's type discovery service; with no service or no match
        /// the list holds only NoCustomZoomPolicy, so it is never empty.
        /// </summary>
        protected override Type[] CreateNewItemTypes()
        {
            List<Type> types = new List<Type>();
            ITypeDiscoveryService typeService = (ITypeDiscoveryService)GetService(typeof(ITypeDiscoveryService));

            if (typeService != null)
            {
                ICollection ts = typeService.GetTypes(typeof(ZoomPolicy), false);

                if (ts != null && ts.Count > 0)
                {
                    foreach (Type type in ts)
                    {
                        // Types from ZoomPolicy's own assembly are excluded, so library policies
                        // cannot be added again; a public parameterless constructor is needed for
                        // the editor to create an instance.
                        if (type.IsPublic && !type.IsAbstract &&
                            type.Assembly != typeof(ZoomPolicy).Assembly &&
                            type.GetConstructor(new Type[] { }) != null)
                        {
                            types.Add(type);
                        }
                    }
                }
            }

            if (types.Count > 0)
            {
                // Ordinal name sort: Alpha comes before beta because uppercase letters sort first.
                types.Sort(delegate(Type x, Type y)
                {
                    return string.CompareOrdinal(x.Name, y.Name);
                });
            }
            else
            {
                types.Add(typeof(NoCustomZoomPolicy));
            }

            return types.ToArray();
        }

		protected override IList GetObjectsFromInstance(object instance)
		{
			// Returning null for the NoCustomZoomPolicy instance means choosing it adds nothing;
			// its constructor has already shown the message.
			if (instance is NoCustomZoomPolicy)
				return null;

			return base.GetObjectsFromInstance(instance);
		}

		/// <summary>
		/// Instances whose type lives in ZoomPolicy's assembly are refused, so library policies
		/// stay in the collection.
		/// </summary>
		protected override bool CanRemoveInstance(object value)
		{
			ZoomPolicy policy = value as ZoomPolicy;
			bool isInternalType = policy.GetType().Assembly == typeof(ZoomPolicy).Assembly;
			if (policy != null && isInternalType)
			{
				return false;
			}
			return base.CanRemoveInstance(value);
		}

		/// <summary>
		/// Get the string that is displayed in the organizer window.
		/// We will mark the library policies.
		/// </summary>
		/// <param name="value">Should be a visible policy.</param>
		/// <returns>The policy name.</returns>
		protected override string GetDisplayText(object value)
		{
			// Library policies get the localized built-in suffix after their type name; custom
			// ones show the bare type name.
			if (value is ZoomPolicy)
			{
				ZoomPolicy policy = value as ZoomPolicy;
				bool isInternalType = policy.GetType().Assembly == typeof(ZoomPolicy).Assembly;

				if(isInternalType)
				{
					return policy.GetType().Name + " " + SR.GetString("GcZoomPolicyCollectionEditor.BuildIn");
				}
				return policy.GetType().Name;
			}

			return base.GetDisplayText(value);
		}

		/// <summary>
		/// Clears the base editor's private cached new-item types and relabels the private add
		/// button, reaching both by reflection. If either field is missing or anything else fails,
		/// a plain form from the base is returned instead.
		/// </summary>
		protected override CollectionForm CreateCollectionForm()
		{
			try
			{
				// remove "add new item" dialog
				CollectionForm form = base.CreateCollectionForm();
				typeof(CollectionEditor).GetField("newItemTypes", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(this, null);
				Button addButton = (Button)form.GetType().GetField("addButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
				addButton.Text = SR.GetString("GcZoomPolicyCollectionEditor.ButtonAdd");
				return form;
			}
			catch
			{
				return base.CreateCollectionForm();
			}
		}

		/// <summary>
		/// Non-collections give an empty list. Example: defaults A and B with current items A2
		/// (type A) and X give A2, B, X, since A2 replaces default A. If the collection holds two
		/// policies of one library type, only the last one is listed.
		/// </summary>
		protected override object[] GetItems(object editValue)
        {
            if (editValue == null || !(editValue is ICollection))
            {
                return new object[0];
            }

            List<ZoomPolicy> sortItems = new List<ZoomPolicy>();
			ReadOnlyCollection<ZoomPolicy> defaultPolicies = null;
			// get default policies
			Dictionary<Type, ZoomPolicy> internalPoliciesDic = new Dictionary<Type, ZoomPolicy>();

			ICollection items = (ICollection)editValue;
            object component = Context.Instance;

			
            if (component is C1Zoom)
            {
				defaultPolicies = ((C1Zoom)component).DefaultZoomPolicies;
            }
            else if (component is C1ZoomPanel)
            {
				defaultPolicies = ((C1ZoomPanel)component).DefaultZoomPolicies;
            }
            else if( component is C1ApplicationZoom )
            {
				defaultPolicies = ((C1ApplicationZoom)component).DefaultZoomPolicies;
            }
			
			if (defaultPolicies != null)
			{
				foreach (ZoomPolicy policy in defaultPolicies)
				{
					// ControlZoomPolicy and non-public default types are left out of the library
					// group; any such instance in the collection is listed with the custom ones.
					if(policy.GetType() != typeof(ControlZoomPolicy) && policy.GetType().IsPublic)
						internalPoliciesDic[policy.GetType()] = policy;
				}
			}

			// merge library policies and custom policies. Use "left" to represent custom policies.
			List<ZoomPolicy> left = new List<ZoomPolicy>();

			foreach (ZoomPolicy policy in items)
			{
				Type type = policy.GetType();
				if (internalPoliciesDic.ContainsKey(type))
				{
					internalPoliciesDic[type] = policy;
				}
				else
				{
					left.Add(policy);
				}
			}

			// operate finished, use "left" to represent target collection
			items = left;

			// add default policies
			foreach (ZoomPolicy policy in internalPoliciesDic.Values)
			{
				sortItems.Add(policy);
			}

			// Library entries are ordered by ordinal type name; custom entries keep their
			// collection order after them.
			sortItems.Sort(delegate(ZoomPolicy left1, ZoomPolicy right)
			{
				return StringComparer.Ordinal.Compare(left1.GetType().Name, right.GetType().Name);
			});

			// Add custom policies after library policies.
			foreach (ZoomPolicy policy in items)
			{
				sortItems.Add(policy);
			}

			return sortItems.ToArray();
        }

		/// <summary>
		/// Writes the shown order back through the base implementation unchanged.
		/// </summary>
		protected override object SetItems(object editValue, object[]value)
		{
			return base.SetItems(editValue, value);
		}
	}

	/// <summary>
	/// Add type offered when no custom policy type exists: creating it shows an information
	/// message, and it targets no type.
	/// </summary>
	internal class NoCustomZoomPolicy : ZoomPolicy
	{
		public NoCustomZoomPolicy()
		{
			MessageBox.Show(SR.GetString("GcZoomPolicyCollectionEditor.NoPolicyMessageText"),
				SR.GetString("GcZoomPolicyCollectionEditor.NoPolicyMessageTitle"),
				MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		public override Type TargetType
		{
			get { return null; }
		}
	}
}
