// The importer of a Microsoft Project XML file that RenvaLin.ImportFromMsProjectXml calls as MsProjectXml.Project.a;
// no part declares it (the schema classes beside it describe the file's elements but not its root). Written from that
// caller: the file's resources, its tasks with their outline, durations, dates, progress and dependencies, and its
// assignments become the view's resources and tasks. The file's own format: durations are ISO 8601 spans of working
// time (PT16H0M0S), lags are tenths of minutes, dependency types are 0 FF, 1 FS, 2 SF, 3 SS.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using C1.Win.RenvaLin;

namespace MsProjectXml
{
	public partial class Project
	{
		const string Ns = "http://schemas.microsoft.com/project";

		/// <summary>Replaces the view's tasks and resources with those of the Microsoft Project XML file.</summary>
		internal static void a(string fileName, RenvaLin view)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(fileName);
			Import(doc, view);
		}

		internal static void Import(XmlDocument doc, RenvaLin view)
		{
			XmlNamespaceManager nsm = new XmlNamespaceManager(doc.NameTable);
			nsm.AddNamespace("p", Ns);
			XmlElement root = doc.DocumentElement;
			double minutesPerDay = ReadDouble(root, "p:MinutesPerDay", nsm, 480);

			C1.Win.RenvaLin.Project project = view.Project;
			TaskCollection tasks = view.Tasks;
			view.BeginUpdate();
			try
			{
				tasks.Clear();
				project.Resources.Clear();

				Dictionary<int, int> resourceIds = new Dictionary<int, int>();
				foreach (XmlNode node in root.SelectNodes("p:Resources/p:Resource", nsm))
				{
					int uid = (int)ReadDouble(node, "p:UID", nsm, 0);
					string name = ReadText(node, "p:Name", nsm);
					if (uid == 0 || string.IsNullOrEmpty(name))
						continue;
					Resource resource = new Resource();
					resource.Name = name;
					project.Resources.Add(resource);
					resourceIds[uid] = resource.ID;
				}

				Dictionary<int, Task> byUid = new Dictionary<int, Task>();
				List<KeyValuePair<Task, XmlNode>> loaded = new List<KeyValuePair<Task, XmlNode>>();
				List<Task> outline = new List<Task>();
				tasks.BeginBatchUpdate();
				try
				{
					foreach (XmlNode node in root.SelectNodes("p:Tasks/p:Task", nsm))
					{
						int uid = (int)ReadDouble(node, "p:UID", nsm, 0);
						int level = (int)ReadDouble(node, "p:OutlineLevel", nsm, 1);
						if (level <= 0 || ReadText(node, "p:Name", nsm) == null)
							continue;  // the project summary task (outline level 0)
						Task task = new Task();
						task.Name = ReadText(node, "p:Name", nsm);
						bool summary = ReadDouble(node, "p:Summary", nsm, 0) != 0;
						bool manual = ReadDouble(node, "p:Manual", nsm, 0) != 0;
						task.Mode = manual ? TaskMode.Manual : TaskMode.Automatic;
						if (!summary)
						{
							string duration = ReadText(node, "p:Duration", nsm);
							if (duration != null)
							{
								task.DurationUnits = DurationUnits.Days;
								task.Duration = XmlConvert.ToTimeSpan(duration).TotalMinutes / minutesPerDay;
							}
							if (manual)
							{
								task.Start = ReadDate(node, "p:Start", nsm);
								task.Finish = ReadDate(node, "p:Finish", nsm);
							}
						}
						task.PercentComplete = ReadDouble(node, "p:PercentComplete", nsm, 0) / 100d;
						while (outline.Count >= level)
							outline.RemoveAt(outline.Count - 1);
						if (outline.Count > 0)
							task.OutlineParentID = outline[outline.Count - 1].ID;
						outline.Add(task);
						tasks.Add(task);
						byUid[uid] = task;
						loaded.Add(new KeyValuePair<Task, XmlNode>(task, node));
					}
				}
				finally
				{
					tasks.EndBatchUpdate();
				}

				foreach (KeyValuePair<Task, XmlNode> item in loaded)
				{
					foreach (XmlNode link in item.Value.SelectNodes("p:PredecessorLink", nsm))
					{
						Task predecessor;
						if (!byUid.TryGetValue((int)ReadDouble(link, "p:PredecessorUID", nsm, -1), out predecessor))
							continue;
						PredecessorType type;
						switch ((int)ReadDouble(link, "p:Type", nsm, 1))
						{
							case 0: type = PredecessorType.FinishToFinish; break;
							case 2: type = PredecessorType.StartToFinish; break;
							case 3: type = PredecessorType.StartToStart; break;
							default: type = PredecessorType.FinishToStart; break;
						}
						double lagDays = ReadDouble(link, "p:LinkLag", nsm, 0) / 10d / minutesPerDay;
						item.Key.Predecessors.Add(new Predecessor(predecessor.ID, type, lagDays));
					}
				}

				foreach (XmlNode node in root.SelectNodes("p:Assignments/p:Assignment", nsm))
				{
					Task task;
					int resourceId;
					if (byUid.TryGetValue((int)ReadDouble(node, "p:TaskUID", nsm, -1), out task)
						&& resourceIds.TryGetValue((int)ReadDouble(node, "p:ResourceUID", nsm, -1), out resourceId))
						task.ResourceRefs.Add(new ResourceRef(resourceId, ReadDouble(node, "p:Units", nsm, 1)));
				}
			}
			finally
			{
				view.EndUpdate();
			}
		}

		static string ReadText(XmlNode node, string path, XmlNamespaceManager nsm)
		{
			XmlNode n = node.SelectSingleNode(path, nsm);
			return n == null ? null : n.InnerText;
		}

		static double ReadDouble(XmlNode node, string path, XmlNamespaceManager nsm, double defaultValue)
		{
			string text = ReadText(node, path, nsm);
			double value;
			return text != null && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
		}

		static DateTime? ReadDate(XmlNode node, string path, XmlNamespaceManager nsm)
		{
			string text = ReadText(node, path, nsm);
			DateTime value;
			if (text != null && DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out value))
				return value;
			return null;
		}
	}
}
