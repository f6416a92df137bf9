/*
 * Writes each activity priority from Framework to registry value Priority_i, in array order, as
 * "id~!~name@@@flag", keeping the earlier name when a priority has been renamed. Empty stored
 * entries are built directly, and existing ones are merged through BuildPriorityEntry. Afterwards
 * DefaultPriority, Priority_Count and Priority_Enabled are written. ExportPriorities runs the same
 * export and discards its success flag. Framework must be assigned before either export runs.
 */
using System;

using Act.Framework;
using Act.Framework.Activities;

namespace LanteRo
{
    public class PriorityStateSync
    {
        public ActFramework Framework;
        public string Delimiter;
        /// <summary>
        /// Precedes the trailing 0/1 active flag.
        /// </summary>
        public string EntryTerminator;

        public PriorityStateSync()
        {
            Delimiter = string.Intern("~!~");
            EntryTerminator = string.Intern("@@@");

        }
        /// <summary>
        /// Returns false on any exception, but entries written before the failure stay in the
        /// registry. Priority_Count is set to the array length, so entries at higher indices from a
        /// longer earlier list remain but fall outside the count.
        /// </summary>
        public bool TryExportPriorities()
        {
            int id;

            int active, i;

            String key;
            String stored, newEntry, entry, name;

            RegistrySettings settings;

            ActivityPriority[] priorities;
            ActivityPriority defaultPriority;

            bool succeeded;

            try
            {
                id = -1;
                active = 0;
                key = null;
                stored = null;
                newEntry = null;
                entry = null;
                name = null;


                settings = new RegistrySettings();
                priorities = Framework.Activities.GetActivityPriorities(false);

                for (i = 0; i < priorities.Length; i++)
                {
                    key = string.Intern("Priority_");
                    key += i.ToString();
                    name = priorities[i].Name;
                    id = priorities[i].Id;

                    if (priorities[i].IsActive)
                        active = 1;
                    else
                        active = 0;

                    stored = Convert.ToString(settings.ReadValue(key));


                    if ((stored.Equals("")) || (stored == null))
                    {
                        newEntry = Convert.ToString(id) + Delimiter + name + EntryTerminator + Convert.ToString(active);
                        entry = newEntry;
                    }
                    else
                    {
                        // An existing entry is merged so that an earlier label survives a rename.
                        entry = BuildPriorityEntry(priorities[i], stored);
                    }

                    settings.WriteValue(key, entry);
                }

                // store default values
                defaultPriority = Framework.Activities.GetDefaultPriority();
                settings.WriteValue(string.Intern("DefaultPriority"), defaultPriority.Name);

                // store count
                settings.WriteValue(string.Intern("Priority_Count"), priorities.Length);

                // store enabled
                settings.WriteValue(string.Intern("Priority_Enabled"), 1);

                succeeded = true;


            }   // end try


            catch
            {
                succeeded = false;
            }

            return succeeded;


        }

        private String BuildPriorityEntry(ActivityPriority priority, String storedEntry)
        {
            try
            {
                int pos = -1;
                int active = 0;

                String result = null;
                String name = null;

                String label = null;
                String currentLabel = null;

                String text = storedEntry;
                if (text == null)
                    return null;


                if (priority.IsActive)
                    active = 1;

                name = priority.Name;

                pos = text.LastIndexOf(EntryTerminator);
                if (pos > 0)
                {
                    text = text.Substring(0, pos);

                    pos = text.LastIndexOf(Delimiter);
                    if (pos > 0)
                    {
                        currentLabel = text.Substring(pos + Delimiter.Length);

                        if (currentLabel.CompareTo(name) == 0)
                        {
                            result = text + EntryTerminator + Convert.ToString(active);
                            return result;
                        }
                    }
                }

                text = storedEntry;

                pos = text.IndexOf(Delimiter);
                if (pos > 0)
                {
                    // The parsed value is discarded; the call only makes a non-numeric id throw,
                    // which the catch turns into a null result.
                    Convert.ToInt32(text.Substring(0, pos));
                    result = text.Substring(0, pos);

                    result += Delimiter;

                    text = text.Substring(pos + Delimiter.Length);

                    pos = text.IndexOf(Delimiter);
                    if (pos > 0)
                    {
                        text = text.Substring(pos + Delimiter.Length);    // the name
                    }

                    pos = text.IndexOf(EntryTerminator);
                    if (pos > 0)
                    {
                        label = text.Substring(0, pos);

                        result = result + label + Delimiter + name + EntryTerminator;
                        result += Convert.ToString(active);
                    }
                }

                return result;


            }   // end try


            catch
            {
                return null;
            }

        }



        /// <summary>
        /// Runs TryExportPriorities for callers that do not need its result, so a failed export is
        /// not reported here.
        /// </summary>
        public void ExportPriorities()
        {
            try
            {
                TryExportPriorities();
                return;

            }   // end try


            catch
            {

                return;
            }
        }


    }
}
