using System;
using System.Data.Common;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using C1.Web.UI.Controls.MisaVia;
using C1.Web.UI.Utils;
using C1.Web.UI.Utils.Json;

namespace Examples
{
    /// <summary>
    /// 318_C1WebUIControls' web schedule (MisaVia, over 501's schedule engine): a SQLite table of appointments
    /// (Mono.Data.Sqlite, in the folder args[0], default the temp folder) behind a page's SqlDataSource, and the schedule
    /// bound to it through its appointment storage's DataSourceID, served in an ASP.NET application domain whose bin is
    /// this program's folder. The schedule's PreRender refuses it without a licence; behind the check it renders the day
    /// of the table's appointment, takes a new appointment posted by its client (the SaveAppointment callback) and
    /// writes it to the table when the request ends. Prints the refusal, the appointments shown, and the table's rows.
    /// </summary>
    public static class WebSchedule
    {
        public static void Run(string[] args)
        {
            string folder = args.Length > 0 ? args[0] : Path.GetTempPath();
            string file = Path.Combine(folder, "schedule.db");
            File.Delete(file);
            Execute(file, "CREATE TABLE Appointments (Id TEXT PRIMARY KEY, Subject TEXT, Body TEXT, Location TEXT, Start DATETIME, End DATETIME)");
            Execute(file, "INSERT INTO Appointments VALUES (@p0, 'Team meeting', '', 'Hall', @p1, @p2)",
                Guid.NewGuid().ToString(), SchedulePage.Monday, SchedulePage.Monday.AddHours(1));

            string site = Path.Combine(Path.GetTempPath(), "webschedule" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(site);
            System.Diagnostics.Process.Start("ln", "-s \"" + AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "\" \"" + Path.Combine(site, "bin") + "\"").WaitForExit();
            var page = (SchedulePage)System.Web.Hosting.ApplicationHost.CreateApplicationHost(typeof(SchedulePage), "/", site);
            Console.WriteLine(page.Run(file));

            Console.WriteLine("The table:");
            var factory = DbProviderFactories.GetFactory("Mono.Data.Sqlite");
            using (var connection = factory.CreateConnection())
            {
                connection.ConnectionString = "Data Source=" + file;
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = "SELECT Subject, Location, Start, End FROM Appointments ORDER BY Start";
                using (var reader = command.ExecuteReader())
                    while (reader.Read())
                        Console.WriteLine("  {0} ({1}) {2:g} - {3:t}", reader.GetString(0), reader.GetString(1), reader.GetDateTime(2), reader.GetDateTime(3));
            }
        }

        static void Execute(string file, string sql, params object[] values)
        {
            var factory = DbProviderFactories.GetFactory("Mono.Data.Sqlite");
            using (var connection = factory.CreateConnection())
            {
                connection.ConnectionString = "Data Source=" + file;
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = sql;
                for (int i = 0; i < values.Length; i++)
                {
                    var parameter = command.CreateParameter();
                    parameter.ParameterName = "@p" + i;
                    parameter.Value = values[i];
                    command.Parameters.Add(parameter);
                }
                command.ExecuteNonQuery();
            }
        }
    }

    /// <summary>The page, in the site's domain: its ScriptManager, a SqlDataSource over the table and the schedule.</summary>
    public class SchedulePage : MarshalByRefObject
    {
        internal static readonly DateTime Monday = new DateTime(2027, 3, 1, 9, 0, 0);

        static void Invoke(Control control, string method)
        {
            try
            {
                typeof(Control).GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(control, new object[] { EventArgs.Empty });
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        // the subjects and places of the appointments a rendered view shows
        static string Shown(string html)
        {
            var found = System.Text.RegularExpressions.Regex.Matches(html, ">([^<>]*)</span><br /><span>([^<]*)</span>");
            var text = "";
            foreach (System.Text.RegularExpressions.Match m in found)
                text += "  " + m.Groups[1].Value + " (" + m.Groups[2].Value + ")\n";
            return text;
        }

        public string Run(string file)
        {
            HttpContext.Current = new HttpContext(new System.Web.Hosting.SimpleWorkerRequest("schedule.aspx", "", TextWriter.Null));
            try
            {
                var page = new Page();
                // the page's request and response, as its ProcessRequest sets them (Mono's SetContext, .NET's SetIntrinsics)
                var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
                (typeof(Page).GetMethod("SetContext", flags) ?? typeof(Page).GetMethod("SetIntrinsics", flags, null, new[] { typeof(HttpContext) }, null))
                    .Invoke(page, new object[] { HttpContext.Current });
                var source = new SqlDataSource
                {
                    ID = "appointments", ProviderName = "Mono.Data.Sqlite", ConnectionString = "Data Source=" + file,
                    SelectCommand = "SELECT Id, Subject, Body, Location, Start, End FROM Appointments",
                    InsertCommand = "INSERT INTO Appointments (Id, Subject, Body, Location, Start, End) VALUES (@Id, @Subject, @Body, @Location, @Start, @End)",
                    UpdateCommand = "UPDATE Appointments SET Subject = @Subject, Body = @Body, Location = @Location, Start = @Start, End = @End WHERE Id = @Id"
                };
                var schedule = new MisaVia { ID = "schedule", SelectedDate = Monday };
                var apps = schedule.DataStorage.AppointmentStorage;
                apps.Mappings.IdMapping.MappingName = "Id";
                apps.Mappings.SubjectMapping.MappingName = "Subject";
                apps.Mappings.BodyMapping.MappingName = "Body";
                apps.Mappings.LocationMapping.MappingName = "Location";
                apps.Mappings.StartMapping.MappingName = "Start";
                apps.Mappings.EndMapping.MappingName = "End";
                apps.DataSourceID = "appointments";
                var scripts = new ScriptManager();
                page.Controls.Add(scripts);
                page.Controls.Add(source);
                page.Controls.Add(schedule);
                Invoke(scripts, "OnInit");
                Invoke(schedule, "OnInit");
                Invoke(schedule, "OnLoad");
                string text;
                try
                {
                    Invoke(schedule, "OnPreRender");
                    text = "PreRender: licensed\n";
                }
                catch (System.ComponentModel.LicenseException e)
                {
                    text = "PreRender: " + e.Message + "\n";
                }
                // behind the check, as its PreRender goes on
                scripts.RegisterScriptControl(schedule);
                var sw = new StringWriter();
                schedule.RenderControl(new HtmlTextWriter(sw));
                text += "Rendered:\n" + Shown(sw.ToString());

                string appointment = "{\"ViewType\":0,\"Appointment\":{\"Id\":\"Generate\",\"RecurrenceState\":0,\"StartDate\":\"2027-03-01T13:00:00\"," +
                    "\"Duration\":90,\"ReminderTimeBeforeStart\":15,\"Location\":\"Room 2\",\"Subject\":\"Budget review\",\"Label\":\"\"}}";
                schedule.RaiseCallbackEvent("{\"Command\":\"SaveAppointment\",\"Args\":\"" + appointment.Replace("\"", "\\\"") + "\"}");
                var answer = JsonHelper.StringToObject(schedule.GetCallbackResult());
                text += "After the posted appointment:\n" + Shown(UTFSupport.DecodeString((string)answer["Result"]));
                Invoke(schedule, "OnUnload");
                return text;
            }
            finally
            {
                HttpContext.Current = null;
            }
        }
    }
}
