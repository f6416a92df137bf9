// Plays the host's part and the outside program's: loads a plug-in DLL, calls OnLoad on each
// Act.UI.IPlugin in it with the host stand-in logged on to a database file, then runs lines from
// standard input:
//   logon <database file> <user> | logoff | view <name>|<display name> | remove <contact name>
//   select <contact name>[|<contact name>...] (the rows selected in the current view)
//   answer <OK|Cancel|...> (the user's answer to the next dialog) | state
//   send <form class> <command> (writes the command into that hidden form's label, clicks its button, prints the label)
// A line that fails prints its error, and the next line is read.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.Contacts;
using Act.UI;

class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        ActApplication app = new ActApplication(new ActFramework());
        app.LogOn(args.Length > 1 ? args[1] : "examples/sample.xml", args.Length > 2 ? args[2] : "Ann Lee", "");
        List<Form> forms = new List<Form>();
        foreach (Type type in Assembly.LoadFrom(args[0]).GetExportedTypes().Where(t => typeof(IPlugin).IsAssignableFrom(t)))
        {
            IPlugin plugin = (IPlugin)Activator.CreateInstance(type);
            plugin.OnLoad(app);
            forms.AddRange(type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Select(f => f.GetValue(plugin)).OfType<Form>());
            Console.WriteLine("loaded " + type.FullName);
        }
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] parts = line.Trim().Split(new char[] { ' ' }, 3);
            string rest = line.Trim().Substring(parts[0].Length).Trim();
            try
            {
                switch (parts[0])
                {
                    case "logon":
                        app.LogOn(parts[1], parts.Length > 2 ? parts[2] : "", "");
                        break;
                    case "logoff":
                        app.LogOff();
                        break;
                    case "view":
                        string[] names = rest.Split('|');
                        app.LoadView(names[0], names.Length > 1 ? names[1] : names[0]);
                        break;
                    case "remove":
                        Contact removed = app.ApplicationState.CurrentContactList.FirstOrDefault(c => c.FullName == rest);
                        if (removed == null)
                            Console.WriteLine("remove: " + rest + " is not in the current list");
                        else
                            app.RemoveContact(removed);
                        break;
                    case "select":
                        app.CurrentView.Selected = new ContactList(app.ApplicationState.CurrentContactList.Where(c => rest.Split('|').Contains(c.FullName)));
                        break;
                    case "answer":
                        app.NextAnswer = (DialogResult)Enum.Parse(typeof(DialogResult), rest);
                        break;
                    case "state":
                        Contact current = app.ApplicationState.CurrentContact;
                        Console.WriteLine("view=" + app.CurrentViewName + " contact=" + (current == null ? "" : current.FullName + " " + current.ID)
                            + " list=" + app.ApplicationState.CurrentContactList.Count + " activated=" + app.Activated);
                        if (current != null && app.ActFramework.IsLoggedOn)
                        {
                            foreach (var note in app.ActFramework.Notes.GetNotes(current))
                                Console.WriteLine("  note: " + note.Text);
                            foreach (var history in app.ActFramework.Histories.GetHistories(current))
                                Console.WriteLine("  history: " + history.Regarding);
                            foreach (var activity in app.ActFramework.Activities.GetActivities(current))
                                Console.WriteLine("  activity: " + activity.Type.Name + " " + activity.Regarding);
                        }
                        break;
                    case "send":
                        Form form = forms.FirstOrDefault(f => f.GetType().Name == parts[1]);
                        if (form == null)
                        {
                            Console.WriteLine("send: no " + parts[1] + " in this plug-in");
                            break;
                        }
                        Label label = form.Controls.OfType<Label>().First();
                        label.Text = parts.Length > 2 ? parts[2] : "";
                        // A hidden form's button ignores PerformClick; raise its Click as the outside program's message does.
                        typeof(Button).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form.Controls.OfType<Button>().First(), new object[] { EventArgs.Empty });
                        Console.WriteLine(parts[1] + " => " + label.Text);
                        break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(parts[0] + ": " + (e is TargetInvocationException ? e.InnerException.Message : e.Message));
            }
        }
    }
}
