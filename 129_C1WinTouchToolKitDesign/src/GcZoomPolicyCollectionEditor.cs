/*
 * Collection editor for ZoomPolicy lists. The Add menu offers only public, concrete policy types
 * from outside ZoomPolicy's own assembly that have a public parameterless constructor. Policies
 * from that assembly count as built-in, cannot be removed and are labelled as such. When no custom
 * type exists, a placeholder type is offered whose constructor only shows a message and whose
 * instance is never added. GetItems shows the owner's default policies first, each replaced by a
 * collection item of the same type, followed by the remaining items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Reflection;

namespace C1.Win.TouchToolKit.Design
{
	[SmartAssembly.Attributes.DoNotObfuscateType, Obfuscation(Exclude = true, ApplyToMembers = true)]
	class GcZoomPolicyCollectionEditor : CollectionEditor
	{
		public GcZoomPolicyCollectionEditor(Type type)
			: base(type)
		{
		}

		protected override Type[] CreateNewItemTypes()
		{
			List<Type> types = new List<Type>();

			ITypeDiscoveryService typeService = (ITypeDiscoveryService)GetService(typeof(ITypeDiscoveryService));
			if (typeService != null)
			{
				ICollection tc = typeService.GetTypes(typeof(ZoomPolicy), false);
				if (tc != null && tc.Count > 0)
				{
					foreach (Type t in tc)
					{
						if (t.IsPublic && !t.IsAbstract && t.Assembly != typeof(ZoomPolicy).Assembly)
						{
							if (t.GetConstructor(new Type[] { }) != null)
							{
								types.Add(t);
							}
						}
					}
				}
			}
			if (types.Count > 0)
			{
				// An ordinal sort by simple type name keeps the Add menu order independent of
				// discovery order.
				types.Sort((x, y) => string.CompareOrdinal(x.Name, y.Name));
			}
			else
			{
				types.Add(typeof(NoCustomZoomPolicy));
			}
			return types.ToArray();
		}

		protected override IList GetObjectsFromInstance(object instance)
		{
			// Returning null instead of a list holding the instance keeps the placeholder out of
			// the collection.
			if (instance is NoCustomZoomPolicy)
				return null;

			return base.GetObjectsFromInstance(instance);
		}

		protected override bool CanRemoveInstance(object value)
		{
			ZoomPolicy item = value as ZoomPolicy;
			bool isTsPolicy = item.GetType().Assembly == typeof(ZoomPolicy).Assembly;

			if (item != null && isTsPolicy)
				return false;

			return base.CanRemoveInstance(value);
		}

		protected override string GetDisplayText(object value)
		{
			if (value is ZoomPolicy)
			{
				ZoomPolicy item = value as ZoomPolicy;
				if (item.GetType().Assembly == typeof(ZoomPolicy).Assembly)
					return item.GetType().Name + " " + Design.SR.GetString("GcZoomPolicyCollectionEditor.BuildIn");
				else
					return item.GetType().Name;
			}
			return base.GetDisplayText(value);
		}

		protected override CollectionEditor.CollectionForm CreateCollectionForm()
		{
			try
			{
				CollectionForm form = base.CreateCollectionForm();

				// Clears the base class's private newItemTypes field and relabels the private
				// addButton by reflection. If either member is missing, the catch returns an
				// unmodified base form.
				typeof(CollectionEditor).GetField("newItemTypes", BindingFlags.Instance | BindingFlags.NonPublic)
					.SetValue(this, null);
				(form.GetType().GetField("addButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form) as Button)
					.Text = Design.SR.GetString("GcZoomPolicyCollectionEditor.ButtonAdd");

				return form;
			}
			catch
			{
				return base.CreateCollectionForm();
			}
		}

		protected override object[] GetItems(object editValue)
		{
			if (editValue == null || !(editValue is ICollection))
				return new object[0];

			List<ZoomPolicy> result = new List<ZoomPolicy>();

			System.Collections.ObjectModel.ReadOnlyCollection<ZoomPolicy> defaultPolicies = null;
			var dictDefaults = new Dictionary<Type, ZoomPolicy>();
			// collection
			ICollection col = (ICollection)editValue;
			// parent context
			object ctx = Context.Instance;
			if (ctx is C1Zoom)
				defaultPolicies = ((C1Zoom)ctx).DefaultZoomPolicies;
			else if (ctx is C1ZoomPanel)
				defaultPolicies = ((C1ZoomPanel)ctx).DefaultZoomPolicies;
			else if (ctx is C1ApplicationZoom)
				defaultPolicies = ((C1ApplicationZoom)ctx).DefaultZoomPolicies;
			
			// Defaults are keyed by type, skipping ControlZoomPolicy and non-public types, so each
			// type appears once.
			if (defaultPolicies != null)
			{
				foreach (ZoomPolicy p in defaultPolicies)
				{
					if (p.GetType() != typeof(ControlZoomPolicy) &&
						p.GetType().IsPublic)
						dictDefaults[p.GetType()] = p;
				}
			}
			// custom policies
			var restItems = new List<ZoomPolicy>();
			// An item whose type matches a default takes that default's place, so the edited
			// instance is shown; all other items keep their collection order. Example: defaults of
			// types B and A with collection A1 and X gives A1, B, X once the defaults are sorted
			// by type name.
			foreach (ZoomPolicy pl in col)
			{
				Type t = pl.GetType();
				if (dictDefaults.ContainsKey(t))
					dictDefaults[t] = pl;
				else
					restItems.Add(pl);
			}
			col = restItems;
			//post process
			foreach (ZoomPolicy zp in dictDefaults.Values)
			{
				result.Add(zp);
			}
			result.Sort((left, right) => StringComparer.Ordinal.Compare(left.GetType().Name, right.GetType().Name));
			foreach (ZoomPolicy p in col)
			{
				result.Add(p);
			}

			return result.ToArray();
		}

		protected override object SetItems(object editValue, object[] value)
		{
			return base.SetItems(editValue, value);
		}
	}

	class NoCustomZoomPolicy : ZoomPolicy
	{
		public NoCustomZoomPolicy()
		{
			MessageBox.Show(Design.SR.GetString("GcZoomPolicyCollectionEditor.NoPolicyMessageText"),
				Design.SR.GetString("GcZoomPolicyCollectionEditor.NoPolicyMessageTitle"),
				MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		public override Type TargetType
		{
			get
			{
				return null;
			}
		}
	}
}
