using System;
using System.Xml;
using System.Text;
using System.Drawing;
using System.Collections;
using System.ComponentModel.Design;
using System.Globalization;
using System.Security.Permissions;

using C1.TalleRen;
using C1.FenleVel;
using C1.TalleRen.Util;

namespace C1.TalleRen
{
	// load report into graph component
	public partial class TalleRen
	{
        internal void Load(XmlNode report)
		{
			// clear before loading
			this.Clear();

			//
			// Load sub nodes
			//

			// report properties
			Util.TblPersister.Load(this, xszReportProps, report);

			// report version
			string version = string.Empty;
			XmlAttribute attr = report.Attributes["version"];
			if (attr != null)
				version = attr.InnerText;

			// groups
			_groups = new ArrayList();
			XmlNodeList nodeList = report.SelectNodes("Groups/Group");
			for (int i = 0; i < nodeList.Count; i++)
			{
				Group group = new Group(this);
				Util.TblPersister.Load(group, xszGroupProps, nodeList[i]);
				_groups.Add(group);
			}

			// whether we detected the presence of the BackStyle property in at least one field (indicates new file format)
			bool hasBackStyle = (report.SelectSingleNode("Fields/Field/BackStyle") != null);

			// if we encounter a field without it, we can deduce that it is a field with a transparent background.

			// sections
			_sections = new ArrayList();
			nodeList = report.SelectNodes("Sections/Section");
			for (int i = 0; i < nodeList.Count; i++)
			{
				Section section = new Section(this);
				Util.TblPersister.Load(section, xszSectionProps, nodeList[i]);
				int idx = i;
				XmlNode typeNode = nodeList[i].SelectSingleNode("Type");
				if (typeNode != null)
				{
					try { idx = Int32.Parse(typeNode.InnerText, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture); } catch { }
				}
				// fall back to the position if the index is negative
				if (idx < 0) idx = i;

				while (_sections.Count <= idx) _sections.Add(new Section(this));
				_sections[idx] = section;
			}

			// fields
			_fields = new ArrayList();
			nodeList = report.SelectNodes("Fields/Field");

			for (int i = 0; i < nodeList.Count; i++)
			{
				XmlNode node = nodeList[i];
				Field field = CreateField(node);
				field._ownerReport = this;
				XmlNodeList list = nodeList[i].SelectNodes("Font");
				if (list.Count > 0)
					field.Font = new FontHolder(this);
				Util.TblPersister.Load(field, xszFieldProps, node);

                Build strBuild = Build.ParseFromString(version);
                if (strBuild == null || Build.Compare(strBuild, s_LineSpacingBuild) < 0)
                    field.LineSpacing = 100;

				if (hasBackStyle && field.BackColor != Utils.TransparentColor && node.SelectSingleNode("BackStyle") == null)
				{
					field.BackColor = Utils.TransparentColor;
				}
				_fields.Add(field);
			}

			// normalize everything
			Normalize();
			IsDirty = true;	// clear Cache
		}

		// determines what is the most appropriate encoding to use for this report
		internal System.Text.Encoding GetEncoding()
		{
			foreach (Field field in this.Fields)
			{
				string s = field.Text;
				int n = s == null ? 0 : s.Length;
				for (int i = 0; i < n; i++)
				{
					if (s[i] > 255)
						return Encoding.UTF8;
				}
			}
			return Encoding.Default;
		}
	}
}
