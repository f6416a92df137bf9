/*
 * Builds a delimited text export of activity types and priorities from the ActFramework held in
 * Framework. It also mirrors activity types into registry values Activity_0 up to Activity_Count
 * minus one, plus Activity_Count and Activity_Enabled. StoreActivityState either rewrites every
 * entry from the framework or, in update mode, finds the stored entry whose leading id matches one
 * type and records a rename or a deactivation; SaveActivityType and SaveActivityTypeWithKey call
 * it in update mode. UpsertActivityType updates a matching entry or appends a new one and raises
 * the count. Failures are logged only once SetErrorSink has supplied a logger.
 */
using System;
using System.Windows.Forms;

using Act.Framework;
using Act.Framework.Activities;


namespace LanteRo
{
    public class ActivitySync
    {
        /// <summary>
        /// Must be set by the caller before TryExportActivities, or StoreActivityState with
        /// updateExisting false, runs, since both dereference it.
        /// </summary>
        public ActFramework Framework;
        /// <summary>
        /// Separates the id from the name, and an old name from a newer one, inside registry
        /// entries such as "7^^^^Call~!~1" or "7^^^^Call^^^^Phone~!~1".
        /// </summary>
        public string Delimiter; // next item string
        /// <summary>
        /// Precedes the 0/1 active flag in registry entries and separates the fields of each record
        /// in the export string.
        /// </summary>
        public string RecordSeparator;
        /// <summary>
        /// Ends each record in the export string only; registry entries carry no terminator.
        /// </summary>
        public string RecordTerminator;

        /// <summary>
        /// Null until SetErrorSink is called; every catch block checks it, so without a logger
        /// exceptions are swallowed with no trace.
        /// </summary>
        private FileLogger errorSink;

        public ActivitySync()
        {
            Delimiter = string.Intern("^^^^");
            RecordSeparator = string.Intern("~!~");
            RecordTerminator = string.Intern("|||");

        }

        public void SetErrorSink(FileLogger logger)
        {

            errorSink = logger;


        }

        /// <summary>
        /// Appends to saXML rather than replacing it, so the caller's existing text stays as a
        /// prefix. Each type adds a record such as "3~!~Meeting~!~1|||", and inactive ones end in 0
        /// instead. Priorities follow, encoded the same way. On an exception the method returns
        /// false, but saXML keeps whatever was appended before the failure.
        /// </summary>
        public bool TryExportActivities(ref string saXML)
        {
            ActivityType[] types;
            int k;
            ActivityPriority[] priorities;
            int l;

            try
            {

                // generate activity type list
                types = Framework.Activities.GetActivityTypes(true);
                for (k = 0; k < types.Length; k++)
                {
                    if (types[k].IsActive == true)
                    {
                        saXML += Convert.ToInt32(types[k].ActivityTypeId) + RecordSeparator +
                        types[k].Name + RecordSeparator + Convert.ToString(1) + RecordTerminator;
                    }
                    else
                    {
                        saXML += Convert.ToInt32(types[k].ActivityTypeId) + RecordSeparator +
                        types[k].Name + RecordSeparator + Convert.ToString(0) + RecordTerminator;
                    }
                }
                // Section marker between the type records and the priority records; the priority
                // section has no closing marker beyond its last "|||".
                saXML += string.Intern("~@~");

                // now get priority list
                priorities = Framework.Activities.GetActivityPriorities(false);
                for (l = 0; l < priorities.Length; l++)
                {
                    if (priorities[l].IsActive == true)
                    {
                        saXML += Convert.ToInt32(priorities[l].Id) + RecordSeparator +
                        priorities[l].Name + RecordSeparator + Convert.ToString(1) + RecordTerminator;
                    }
                    else
                    {
                        saXML += Convert.ToInt32(priorities[l].Id) + RecordSeparator +
                        priorities[l].Name + RecordSeparator + Convert.ToString(0) + RecordTerminator;
                    }
                }
            }

            catch (Exception e)
            {
                if (errorSink != null)
                {
                    errorSink.WriteEntry(string.Intern("<ActivityUtls> Exception: (ia callback) ") + e.Message + string.Intern(" (Error in the ia callback)"));
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// With updateExisting false, activityType and newName are ignored. Activity_0 up to
        /// Activity_n-1 are rewritten from the framework's current list as "id^^^^name~!~flag",
        /// then Activity_Count is set to n and Activity_Enabled to 1. Entries at higher indices
        /// from an earlier, longer list are left in place. With updateExisting true, the stored
        /// entries are walked and only the first one whose id matches activityType.ActivityTypeId
        /// is changed. Exceptions are logged, not rethrown.
        /// </summary>
        public void StoreActivityState(ActivityType activityType, string newName, bool updateExisting)
        {
            try
            {
                String rest;

                int entryIndex = -1;
                int count = -1;
                int active = 0;
                int pos = -1;
                int typeId = -1;
                int storedId = -1;

                String stored;
                String key = null;
                String name = null;
                String value = null;
                RegistrySettings settings = new RegistrySettings();

                if (updateExisting == true)
                {
                    // The stored count bounds the scan; entries beyond it are never read.
                    count = Convert.ToInt32(settings.ReadValue(string.Intern("Activity_Count")));
                    typeId = activityType.ActivityTypeId;
                    if (activityType.IsActive == true)
                        active = 1;
                    else
                        active = 0;

                    for (entryIndex = 0; entryIndex < count; entryIndex++)
                    {
                        key = string.Intern("Activity_");
                        key += entryIndex.ToString();
                        name = activityType.Name.ToString();
                        stored = Convert.ToString(settings.ReadValue(key));
                        rest = stored;
                        // Parsing reduces rest to the latest name. From "7^^^^Call~!~1" it leaves
                        // "Call"; from "7^^^^Call^^^^Phone~!~1" it skips the first name and leaves
                        // "Phone". A non-numeric id prefix makes Convert.ToInt32 throw, which ends
                        // the whole scan in the catch below.
                        pos = rest.IndexOf(Delimiter);
                        if (pos >= 0)
                        {
                            storedId = Convert.ToInt32(rest.Substring(0, pos));
                            rest = rest.Substring(pos + Delimiter.Length);

                            pos = rest.IndexOf(Delimiter);
                            if (pos >= 0)
                            {
                                rest = rest.Substring(pos + Delimiter.Length);    // the name
                            }

                            pos = rest.IndexOf(RecordSeparator);
                            if (pos >= 0)
                            {
                                rest = rest.Substring(0, pos);
                            }

                            if (typeId == storedId)
                            {
                                // A null newName marks the type inactive: the flag is forced to 0
                                // whatever IsActive says.
                                if (newName == null)
                                {
                                    active = 0;
                                    value = string.Empty;
                                    // If the latest stored name still equals the type's name, only
                                    // the flag changes, so "7^^^^Call~!~1" becomes
                                    // "7^^^^Call~!~0". If no separator is found past position 0,
                                    // value stays empty and an empty string is written.
                                    if (rest.CompareTo(name) == 0)
                                    {
                                        pos = stored.IndexOf(RecordSeparator);
                                        if (pos > 0)
                                        {
                                            stored = stored.Substring(0, pos + RecordSeparator.Length);
                                            stored = stored + Convert.ToInt32(active);
                                            value = stored;
                                        }
                                    }
                                    else
                                    {
                                        // The names differ, so the stored latest name becomes the
                                        // old name and the type's current name follows it, giving
                                        // for example "7^^^^Call^^^^Phone~!~0". Any earlier first
                                        // name is dropped.
                                        value = Convert.ToString(typeId) + Delimiter + rest + Delimiter + name + RecordSeparator + Convert.ToString(active);
                                    }
                                    settings.WriteValue(key, value);
                                    break;
                                }
                                else
                                {
                                    // If the entry is already recorded under newName, nothing is
                                    // written. Otherwise the entry becomes the id, the latest
                                    // stored name, newName, and the type's current flag.
                                    if (rest.CompareTo(newName) == 0)
                                        break;
                                    else
                                    {
                                        value = Convert.ToString(typeId) + Delimiter + rest + Delimiter +
                                        newName + RecordSeparator + Convert.ToString(active);
                                        settings.WriteValue(key, value);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {

                    // Full rebuild: index i follows the framework's array order, not the type ids.
                    ActivityType[] types = Framework.Activities.GetActivityTypes(true);
                    for (int i = 0; i < types.Length; i++)
                    {

                        key = string.Intern("Activity_");
                        key += i.ToString();
                        name = types[i].Name.ToString();
                        typeId = types[i].ActivityTypeId;
                        if (types[i].IsActive == true)
                            active = 1;
                        else
                            active = 0;
                        value = Convert.ToString(typeId) + Delimiter + name + RecordSeparator + Convert.ToString(active);
                        settings.WriteValue(key, value);

                    }
                    settings.WriteValue(string.Intern("Activity_Count"), types.Length);
                    settings.WriteValue(string.Intern("Activity_Enabled"), 1);

                }


            }   // end try


            catch (Exception e)
            {
                if (errorSink != null)
                {
                    errorSink.WriteEntry(string.Intern("<ActivityUtls> Exception: (la callback) ") + e.Message + string.Intern(" (Error in the la callback)"));
                }

            }



        }

        /// <summary>
        /// Looks up the entry whose leading id equals activityType.ActivityTypeId, and on a match
        /// rewrites only that entry and returns. With no match it appends a new entry at index
        /// Activity_Count and stores the count plus one; for example, a count of 4 writes
        /// Activity_4 and stores 5. It then sets Activity_Enabled to 1. Unlike StoreActivityState,
        /// it does not touch Framework.
        /// </summary>
        public void UpsertActivityType(ActivityType activityType)
        {

            try
            {
                String key, name, rest, value, stored;

                int count = -1;
                int typeId = -1;
                int active = 0;

                int storedId = -1;
                int pos = -1;

                typeId = activityType.ActivityTypeId;
                name = activityType.Name.ToString();

                RegistrySettings settings = new RegistrySettings();

                count = Convert.ToInt32(settings.ReadValue(string.Intern("Activity_Count")));
                if (activityType.IsActive == true)
                    active = 1;
                else
                    active = 0;

                for (int i = 0; i < count; i++)
                {
                    key = string.Intern("Activity_");
                    key += i.ToString();

                    stored = Convert.ToString(settings.ReadValue(key));
                    rest = stored;
                    value = stored;
                    pos = value.IndexOf(Delimiter);
                    // Requires a non-empty id before the first "^^^^"; an entry that starts with
                    // the delimiter or lacks it is skipped.
                    if (pos > 0)
                    {
                        value = value.Substring(0, pos);
                        storedId = Convert.ToInt32(value);
                        if (storedId == typeId)
                        {
                            pos = rest.IndexOf(Delimiter);
                            if (pos >= 0)
                            {
                                rest = rest.Substring(pos + Delimiter.Length);

                                pos = rest.IndexOf(Delimiter);
                                if (pos >= 0)
                                {
                                    rest = rest.Substring(pos + Delimiter.Length);    // the name
                                }

                                pos = rest.IndexOf(RecordSeparator);
                                if (pos >= 0)
                                {
                                    rest = rest.Substring(0, pos);
                                }
                                // Uses the same old-name/new-name layout as StoreActivityState;
                                // the flag digit is appended below.
                                value = Convert.ToString(typeId) + Delimiter + rest + Delimiter + name + RecordSeparator;
                                // When the name is unchanged, the stored text up to and including
                                // "~!~" is reused, so only the flag is replaced.
                                if (rest.CompareTo(name) == 0)
                                {
                                    pos = stored.IndexOf(RecordSeparator);
                                    if (pos > 0)
                                    {
                                        stored = stored.Substring(0, pos + RecordSeparator.Length);
                                        value = stored;
                                    }
                                }

                                if (active == 1)
                                    value += Convert.ToInt32(0);
                                else
                                    value += Convert.ToInt32(1);

                                settings.WriteValue(key, value);
                                return;
                            }
                        }
                    }
                }

                // Reached only when no stored entry matched the id.
                key = string.Intern("Activity_");
                key += count.ToString();

                value = Convert.ToString(typeId) + Delimiter + name + RecordSeparator + Convert.ToString(1);
                settings.WriteValue(key, value);
                count++;
                settings.WriteValue(string.Intern("Activity_Count"), count);
                settings.WriteValue(string.Intern("Activity_Enabled"), 1);


            }   // end try


            catch (Exception e)
            {
                if (errorSink != null)
                {
                    errorSink.WriteEntry(string.Intern("<ActivityUtls> Exception: (na callback) ") + e.Message + string.Intern(" (Error in the na callback)"));
                }

                return;
            }


        }


        /// <summary>
        /// Update-mode entry point that records newName as the type's new name. StoreActivityState
        /// catches and logs exceptions from its own body, so this handler only sees what escapes
        /// that handler.
        /// </summary>
        public void SaveActivityTypeWithKey(ActivityType activityType, string newName)
        {
            try
            {
                StoreActivityState(activityType, newName, true);

            }   // end try


            catch (Exception e)
            {

                if (errorSink != null)
                {
                    errorSink.WriteEntry(string.Intern("<ActivityUtls> Exception: (oc callback) ") + e.Message + string.Intern(" (Error in the oc callback)"));
                }

                return;
            }

        }

        /// <summary>
        /// Update-mode entry point with a null newName, which makes StoreActivityState store the
        /// type with flag 0.
        /// </summary>
        public void SaveActivityType(ActivityType activityType)
        {
            try
            {
                StoreActivityState(activityType, null, true);

            }

            catch (Exception e)
            {
                if (errorSink != null)
                {
                    errorSink.WriteEntry(string.Intern("<ActivityUtls> Exception: (pc callback) ") + e.Message + string.Intern(" (Error in the pc callback)"));
                }

                return;
            }

        }
    }
}
