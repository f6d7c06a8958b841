/*
 * Stores a named parameter set of floats, one slot of which mirrors a separate Enabled flag, and
 * supplies a cached table of twenty built-in sets. Reading or writing Values keeps that slot and
 * the flag in step, so the array and the flag agree whenever the array is read. FindPresetIndex
 * matches an array against the cached table by exact float equality.
 */
namespace Ui.Util.VisualEffects {
	internal class EffectGroup {
		private string name = "";

		/// <summary>
		/// Parameter array; one slot, at the index SmartPainter.a returns for "Enabled", is kept in
		/// step with the enabled field.
		/// </summary>
		private float[] values;

		private bool enabled;

		private string category = "";

		private bool selected;

		/// <summary>
		/// Built on the first GetPresets call and shared by every later caller, so changes to a
		/// preset's array are visible everywhere.
		/// </summary>
		private static EffectGroup[] presets;

		/// <summary>
		/// Assigning through the Values property rather than the field also sets Enabled from the
		/// array's enabled slot.
		/// </summary>
		public EffectGroup(string name, float[] values) {
			this.name = name;
			this.Values = values;
		}

		public string Name {
			get {
				return name;
			}
			set {
				name = value;
			}
		}

		public string Category {
			get {
				return category;
			}
			set {
				category = value;
			}
		}

		public float[] Values {
			get {
				// Before the array is returned, its enabled slot is overwritten with 1 or 0 from
				// Enabled; this also happens on cached presets, writing into the shared array.
				int v = SmartPainter.a("Enabled");
				if (values != null && v < values.Length) {
					values[v] = this.Enabled ? 1 : 0;
				}
				return values;
			}
			set {
				values = value;
				// A value above zero enables the group; if the array is null or too short, Enabled
				// keeps its previous value.
				int v = SmartPainter.a("Enabled");
				if (values != null && v < values.Length) {
					this.Enabled = (values[v] > 0f);
				}
			}
		}

		public bool Enabled {
			get {
				return enabled;
			}
			set {
				enabled = value;
			}
		}

		public bool Selected {
			get {
				return selected;
			}
			set {
				selected = value;
			}
		}

		/// <summary>
		/// Creates all twenty nine-value presets, each named "default", once; later calls return
		/// the same array and the same group instances.
		/// </summary>
		public static EffectGroup[] GetPresets() {
			if (presets == null) {
				presets = new EffectGroup[20] {
					new EffectGroup("default", new float[9] {
						45f,
						1f,
						0.600000024f,
						0.100000001f,
						0.5f,
						0.899999976f,
						0f,
						0f,
						0.150000006f
					}),
					new EffectGroup("default", new float[9] {
						0f,
						1f,
						0.600000024f,
						0.200000003f,
						0.5f,
						0.899999976f,
						0f,
						1f,
						0.150000006f
					}),
					new EffectGroup("default", new float[9] {
						45f,
						0.330000013f,
						0.600000024f,
						0.300000012f,
						0.5f,
						0.899999976f,
						0f,
						2f,
						0.150000006f
					}),
					new EffectGroup("default", new float[9] {
						90f,
						1f,
						0.600000024f,
						0.200000003f,
						0.5f,
						0.899999976f,
						0f,
						0f,
						0.150000006f
					}),
					new EffectGroup("default", new float[9] {
						90f,
						1f,
						0.600000024f,
						0.899999976f,
						0.5f,
						0.899999976f,
						0f,
						1f,
						0.150000006f
					}),
					new EffectGroup("default", new float[9] {
						0f,
						1f,
						0.600000024f,
						0.200000003f,
						0.5f,
						0.800000012f,
						0f,
						1f,
						0f
					}),
					new EffectGroup("default", new float[9] {
						90f,
						0.200000003f,
						0.600000024f,
						0.5f,
						0.5f,
						0.899999976f,
						0f,
						1f,
						0.150000006f
					}),
					new EffectGroup("default", new float[9] {
						80f,
						1f,
						0.600000024f,
						0.300000012f,
						0.5f,
						0.899999976f,
						0f,
						2f,
						0.150000006f
					}),
					new EffectGroup("default", new float[9] {
						45f,
						1f,
						0.600000024f,
						0.899999976f,
						0.5f,
						0.899999976f,
						2f,
						1f,
						0.150000006f
					}),
					new EffectGroup("default", new float[9] {
						45f,
						1f,
						0.600000024f,
						0.899999976f,
						0.200000003f,
						0.899999976f,
						1f,
						0f,
						0.150000006f
					}),
					new EffectGroup("default", new float[9] {
						45f,
						1f,
						0f,
						0.899999976f,
						0.0500000007f,
						0.899999976f,
						1f,
						0f,
						0.150000006f
					}),
					new EffectGroup("default", new float[9] {
						180f,
						0.300000012f,
						0.600000024f,
						0.490000009f,
						0.5f,
						0.300000012f,
						0f,
						1f,
						0.100000001f
					}),
					new EffectGroup("default", new float[9] {
						45f,
						1f,
						0f,
						0.280000001f,
						0.159999996f,
						0.550000012f,
						1f,
						2f,
						0.150000006f
					}),
					new EffectGroup("default", new float[9] {
						45f,
						1f,
						0.600000024f,
						0.100000001f,
						0.5f,
						0.899999976f,
						1f,
						2f,
						0.150000006f
					}),
					new EffectGroup("default", new float[9] {
						45f,
						1f,
						0f,
						0.670000017f,
						0.589999974f,
						0.899999976f,
						1f,
						2f,
						0.150000006f
					}),
					new EffectGroup("default", new float[9] {
						45f,
						1f,
						1f,
						0.670000017f,
						1f,
						0.699999988f,
						1f,
						1f,
						0.150000006f
					}),
					new EffectGroup("default", new float[9] {
						0f,
						1f,
						0.600000024f,
						0.899999976f,
						0.5f,
						0.899999976f,
						2f,
						1f,
						0.150000006f
					}),
					new EffectGroup("default", new float[9] {
						88.1323166f,
						0.5f,
						0.600000024f,
						0.5f,
						0.5f,
						0.660000026f,
						0f,
						1f,
						0.150000006f
					}),
					new EffectGroup("default", new float[9] {
						45f,
						0.74000001f,
						0.600000024f,
						0.5f,
						0.5f,
						0.5f,
						0f,
						2f,
						0.150000006f
					}),
					new EffectGroup("default", new float[9] {
						45f,
						1f,
						0.330000013f,
						0.439999998f,
						1f,
						0.709999979f,
						1f,
						1f,
						0.150000006f
					})
				};
			}
			return presets;
		}

		/// <summary>
		/// Returns the index of the first preset whose nine values all equal the leading values of
		/// the input, or -1 if the input is shorter than a preset or nothing matches. Extra
		/// trailing input values are ignored; a null input throws NullReferenceException. For
		/// example, a ten-element array whose first nine values equal preset 3's returns 3, because
		/// presets 0 to 2 already differ in the first or second value.
		/// </summary>
		public static int FindPresetIndex(float[] values) {
			EffectGroup[] v = GetPresets();
			// The fields are read directly, not through Values, so matching does not rewrite the
			// enabled slots.
			if (values.Length >= v[0].values.Length) {
				for (int w = 0; w < v.Length; w++) {
					float[] x = v[w].values;
					bool y = true;
					// The iterator section sets y from the pair at z and then advances z, so the
					// loop stops after the first mismatch or once all elements match.
					for (int z = 0; z < x.Length & y; y = (x[z] == values[z]), z++) {
					}
					if (y) {
						return w;
					}
				}
			}
			return -1;
		}
	}
}
