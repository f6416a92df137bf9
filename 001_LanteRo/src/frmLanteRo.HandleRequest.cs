/*
 * Receives one request as a pipe-delimited line plus an optional settings string, validates both,
 * and dispatches on the first part of the line to one of the form's handlers, returning 1 on
 * success and 0 otherwise. Settings are parsed first so that dataSource holds them before it
 * splits the line, and every branch reads the request through dataSource. Each branch moves the
 * shared Status field to a requested state and then to a result state. Some branches leave a reply
 * in replyText or send a message to a window. Any exception is logged and turned into 0.
 */
namespace LanteRo
{
    #region Using directives

    using System;
    using Act.Framework;
    using Act.Framework.Companies;
    using Act.Framework.Contacts;
    using Act.Shared;
    using Act.Shared.Collections;

    #endregion



    public partial class frmLanteRo : System.Windows.Forms.Form, IeGrabberAct2005
    {
        /// <summary>
        /// The int result works as a boolean: 1 is returned only where a branch returns it
        /// explicitly, and failed checks, unknown request names and exceptions give 0. On failure
        /// Status usually stays at the requested state the branch set, so it still shows which
        /// branch was entered.
        /// </summary>
        private int HandleRequest(string rawData, string userSettings)
        {
            int settingsResult;
            int captureResult;

            try
            {
                if (logger != null)
                {
                    logger.WriteEntry(string.Intern("** START OF PROCESSNEWTASK **"));
                }

                // Set before any check, so a request rejected below, or one matching no branch,
                // leaves Status at Processing.
                Status = TaskStatus.Processing;

                // With an empty settings string settingsResult stays 0, which skips the
                // new-contact capture branch because that branch needs the value 1. A null
                // userSettings throws on Length and ends in the catch with 0.
                settingsResult = 0;
                if (userSettings.Length > 0)
                {
                    settingsResult = ParseSettings(userSettings);
                    // Only 0 counts as failure here; any other value passes, but the capture
                    // branch still requires exactly 1.
                    if (settingsResult == 0 /* FALSE */)
                    {
                        if (logger != null)
                        {
                            logger.WriteEntry(string.Intern("** USER REGISTRY COULD NOT BE FOUND"));
                        }
                        return 0 /* FALSE */;
                    }
                }

                if (rawData.Length == 0)
                {
                    if (logger != null)
                    {
                        logger.WriteEntry(string.Intern("** ACTION TO BE PERFORMED HAS NOT BEEN SPECIFIED"));
                    }
                    return 0 /* FALSE */;
                }

                // The settings are given to dataSource after ParseSettings and before the split,
                // so when userSettings was supplied, they are the ones parsed on this call.
                this.dataSource.SetState(this.settings);
                // A count of zero or less means the line yielded no parts, and the request is
                // rejected before any branch runs.
                if (this.dataSource.SplitLine(rawData, new char[] { '|' }) <= 0)
                {
                    if (logger != null)
                    {
                        logger.WriteEntry(string.Intern("** ERRONEOUS FORMAT TO START TASK **"));
                    }
                    return 0 /* FALSE */;
                }

                if (!this.dataSource.HasParts())
                {
                    if (logger != null)
                    {
                        logger.WriteEntry(string.Intern("** PROCESSING OF TASK TYPE HAS NOT BEEN SPECIFIED"));
                    }
                    return 0 /* FALSE */;
                }

                // Each branch compares the first part using CompareTo, which for strings is
                // culture-sensitive, and matches only on a result of 0. Branches are tried in
                // order and every matching branch returns, so at most one handler runs; a capture
                // request with settingsResult other than 1 falls through to the later branches.
                if (dataSource.GetFirstPart().CompareTo(string.Intern("NewContact@Capture")) == 0 && settingsResult == 1)
                {
                    if (logger != null)
                    {
                        logger.WriteEntry(string.Intern("** NEW CONTACT K@C DETECTED**"));
                    }

                    this.Status = TaskStatus.NewContactRequested;
                    // The contact and company are cleared before capture, so the currentContact
                    // read on success can only be one set during this capture.
                    this.currentContact = null;
                    this.currentCompany = null;

                    // A new LookupService is built for every capture and wired to the framework,
                    // the split request in dataSource and the settings; the logger is attached
                    // only when one exists.
                    this.lookupService = new LookupService();
                    this.lookupService.SetFramework(this.Framework);
                    this.lookupService.SetSearchInput(this.dataSource);
                    this.lookupService.SetOptions(this.settings);
                    if (logger != null)
                    {
                        this.lookupService.SetLogger(logger);
                    }

                    captureResult = this.CaptureNewContact();
                    // Results -3 and -7 set their own Status values but still fall through to the
                    // else branch below and return 0; any result other than 1 returns 0.
                    if (captureResult == -3)
                    {
                        // No se ha detectado ningún nuevo contacto
                        this.Status = TaskStatus.NoNewContact;
                    }
                    if (captureResult == -7)
                    {
                        this.Status = TaskStatus.NewContactCancelled;
                    }
                    if (captureResult == 1)
                    {
                        if (logger != null)
                        {
                            logger.WriteEntry(string.Intern("** NEW CONTACT HAS BEEN SUCCESSFULLY PROCESSED"));
                        }

                        this.Status = TaskStatus.NewContactCreated;
                        // The ID is kept as text in capturedContactId, which the ReplyToKiosk@
                        // branch later sends in a new-case message.
                        this.capturedContactId = this.currentContact.ID.ToString();

                        return 1 /* TRUE */;
                    }
                    else
                    {
                        if (logger != null)
                        {
                            logger.WriteEntry(string.Intern("** A PROBLEM HAS OCCURRED WHILE PROCESSING NEW CONTACT"));
                        }

                        return 0 /* FALSE */;
                    }
                }
                if (this.dataSource.GetFirstPart().CompareTo(string.Intern("GetContactForCTI@Call")) == 0)
                {
                    if (logger != null)
                    {
                        logger.WriteEntry(string.Intern("** GET CONTACT FOR CTI CALL DETECTED**"));
                    }

                    this.Status = TaskStatus.CallLookupRequested;

                    if (this.LoadContactFromWindow() == 1)
                    {
                        if (logger != null)
                        {
                            logger.WriteEntry(string.Intern("** CONTACT FOUND BACK"));
                        }

                        this.Status = TaskStatus.ContactFound;

                        return 1 /* TRUE */;
                    }
                    else
                    {
                        if (logger != null)
                        {
                            logger.WriteEntry(string.Intern("** CONTACT HAS NOT BEEN FOUND"));
                        }

                        return 0 /* FALSE */;
                    }

                }
                if (this.dataSource.GetFirstPart().CompareTo(string.Intern("CheckForOpenCase@Query")) == 0)
                {
                    // With ShowSplash off, this request returns 0 before logging or changing
                    // Status, so Status stays at Processing.
                    if (!this.settings.ShowSplash) return 0 /* FALSE */;

                    if (logger != null)
                    {
                        logger.WriteEntry(string.Intern("** CHECK FOR OPEN CASE DETECTED**"));
                    }

                    this.Status = TaskStatus.NoteRequested;

                    // Only the second part of the split line is passed on; AttachFile and
                    // StartImport below take it the same way.
                    if (this.AddNote(this.dataSource.GetSecondPart()) == true)
                    {
                        if (logger != null)
                        {
                            logger.WriteEntry(string.Intern("** OPEN CASE HAS BEEN FOUND BY PX **"));
                        }

                        this.Status = TaskStatus.NoteAdded;

                        return 1 /* TRUE */;
                    }
                    else
                    {
                        if (logger != null)
                        {
                            logger.WriteEntry(string.Intern("** OPEN CASE HAS NOT BEEN FOUND **"));
                        }

                        return 0 /* FALSE */;
                    }
                }
                if (this.dataSource.GetFirstPart().CompareTo(string.Intern("CheckForOpenCase@QueryAddress")) == 0)
                {
                    if (logger != null)
                    {
                        logger.WriteEntry(string.Intern("** CHECK FOR OPEN CASE DETECTED**"));
                    }

                    this.Status = TaskStatus.DateHistoryRequested;

                    // SaveDateHistory reads its date, time, subject and body from dataSource
                    // itself, so no part is passed here, and it returns false while the form is
                    // dirty.
                    if (this.SaveDateHistory() == true)
                    {
                        if (logger != null)
                        {
                            logger.WriteEntry(string.Intern("** OPEN CASE HAS BEEN FOUND BY KIOSK **"));
                        }

                        this.Status = TaskStatus.DateHistorySaved;

                        return 1 /* TRUE */;
                    }
                    else
                    {
                        if (logger != null)
                        {
                            logger.WriteEntry(string.Intern("** OPEN CASE HAS NOT BEEN FOUND **"));
                        }

                        return 0 /* FALSE */;
                    }
                }
                if (this.dataSource.GetFirstPart().CompareTo(string.Intern("NewCase@QueryIVR")) == 0)
                {
                    if (logger != null)
                    {
                        logger.WriteEntry(string.Intern("** NEW CASE NO IDENTIFICADO DETECTED**"));
                    }

                    this.Status = TaskStatus.AttachmentRequested;

                    if (this.AttachFile(this.dataSource.GetSecondPart()) == true)
                    {
                        if (logger != null)
                        {
                            logger.WriteEntry(string.Intern("** NEW CASE NO IDENTIFICADO AUTHENTICATED **"));
                        }
                        this.Status = TaskStatus.AttachmentAdded;

                        return 1 /* TRUE */;
                    }
                    else
                    {
                        if (logger != null)
                        {
                            logger.WriteEntry(string.Intern("** NEW CASE NO IDENTIFICADO NOT AUTHENTICATED **"));
                        }

                        return 0 /* FALSE */;
                    }
                }
                if (this.dataSource.GetFirstPart().CompareTo(string.Intern("NewInteraction@Case")) == 0)
                {
                    if (logger != null)
                    {
                        logger.WriteEntry(string.Intern("** NEW CASE NO IDENTIFICADO DETECTED **"));
                    }

                    this.Status = TaskStatus.ImportRequested;

                    if (this.StartImport(this.dataSource.GetSecondPart()))
                    {
                        if (logger != null)
                        {
                            logger.WriteEntry(string.Intern("** NEW CASE NO IDENTIFICADO HAS BEEN SUCCESSFULLY PROCESSED **"));
                        }

                        this.Status = TaskStatus.ImportCompleted;

                        return 1 /* TRUE */;
                    }
                    else
                    {
                        if (logger != null)
                        {
                            logger.WriteEntry(string.Intern("** A PROBLEM OCCURRED WHILE PROCESSING NEW CASE IDENTIFICADO **"));
                        }
                        return 0 /* FALSE */;
                    }
                }
                if (this.dataSource.GetFirstPart().CompareTo(string.Intern("NewInteraction@CaseIVR")) == 0)
                {
                    // This branch returns 1 and sets KioskLoginChecked unless a call throws. The
                    // settings only decide which extra call runs first: none when
                    // EnableSPLogClientName is off, otherwise SyncActivityBatch when
                    // SkipDocGenTaskFill is false and SendFlushSignal when it is true.
                    if (this.settings.EnableSPLogClientName)
                    {
                        if (logger != null)
                        {
                            logger.WriteEntry(string.Intern("THE KIOSK USER MUST LOG IN"));
                        }

                        if (this.settings.SkipDocGenTaskFill == false)
                        {
                            if (logger != null)
                            {
                                logger.WriteEntry(string.Intern("CHECKING WHETHER A WINDOW WITH THAT KIOSK IS ALREADY OPEN"));
                            }

                            this.SyncActivityBatch();
                        }
                        else
                        {
                            if (logger != null)
                            {
                                logger.WriteEntry(string.Intern("OPENING KIOSK LOGIN WINDOW TO SET IT AUTOMATICALLY TO 1"));
                            }

                            this.SendFlushSignal();
                        }
                    }

                    this.Status = TaskStatus.KioskLoginChecked;

                    return 1 /* TRUE */;
                }
                if (this.dataSource.GetFirstPart().CompareTo(string.Intern("ConnectToKioskServer@")) == 0)
                {
                    if (logger != null)
                    {
                        logger.WriteEntry(string.Intern("************* ADDRESS HANDLING AND CONNECTION WITH KIOSK STARTED *************"));
                    }

                    string fieldDefinitions = "";

                    // Both catalogs are replaced with new instances, then cleared and populated,
                    // before BuildFieldDefinitions runs, so each connect request starts from
                    // freshly built catalogs.
                    fieldNames = new FieldNameCatalog();
                    fieldDisplayNames = new FieldDisplayNameCatalog();

                    fieldNames.Clear();
                    fieldNames.Populate();
                    fieldDisplayNames.Clear();
                    fieldDisplayNames.Populate();

                    // On failure this returns 0 with Status still at Processing, because this
                    // branch sets no status until the definitions are built.
                    if (this.BuildFieldDefinitions(ref fieldDefinitions) == false) return 0;

                    if (logger != null)
                    {
                        logger.WriteEntry(string.Intern("KIOSK FIELD DEFINITIONS PREPARED"));
                    }

                    this.Status = TaskStatus.FieldDefinitionsBuilt;
                    // The text filled in by BuildFieldDefinitions is kept in replyText.
                    this.replyText = fieldDefinitions;

                    return 1;
                }
                if (this.dataSource.GetFirstPart().CompareTo(string.Intern("KioskRegister@")) == 0)
                {
                    if (logger != null)
                    {
                        logger.WriteEntry(string.Intern("CONTACT REGISTRATION COMMUNICATION STARTED"));
                    }

                    // exportMessage is seeded with the request name and passed by reference; after
                    // a successful export, whatever TryExportActivities left in it becomes
                    // replyText.
                    string exportMessage = null;
                    exportMessage = string.Intern("KioskRegister@");

                    ActivitySync activitySync = new ActivitySync();
                    activitySync.Framework = this.Framework;
                    if (logger != null)
                    {
                        activitySync.SetErrorSink(logger);
                    }
                    // Status is set only after the sync object is configured, and it stays at
                    // ActivityExportRequested when the export returns false.
                    this.Status = TaskStatus.ActivityExportRequested;
                    
                    if (activitySync.TryExportActivities(ref exportMessage) == false) return 0;
                    
                    if (logger != null)
                    {
                        logger.WriteEntry(string.Intern("MESSAGE RECEIVED"));
                    }

                    this.Status = TaskStatus.ActivitiesExported;

                    this.replyText = exportMessage;
                    return 1;
                }
                if (this.dataSource.GetFirstPart().CompareTo(string.Intern("ReplyToKiosk@")) == 0)
                {
                    this.Status = TaskStatus.ReplyRequested;

                    if (logger != null)
                    {
                        logger.WriteEntry(string.Intern("RESULT RETURN TO KIOSK COMMUNICATION"));
                    }

                    // When a contact is current, the reply relates it; otherwise a new-case reply
                    // is sent only when settings.Category is NewCase and IsDatabasePathMatch
                    // returns true. For any other category nothing is sent, yet the branch still
                    // returns 1 with Status left at ReplyRequested.
                    if (this.currentContact != null)
                    {
                        if (logger != null)
                        {
                            logger.WriteEntry(string.Intern("DATA PACKET PREPARED (RELATED CASE)"));
                        }

                        // The flag becomes the text 1 when EnableSPLogContactName is true and 0
                        // otherwise; the new-case branch below builds its flag the same way.
                        var relatedFlag = 0;
                        if (this.settings.EnableSPLogContactName == true)
                        {
                            relatedFlag = 1;
                        }
                        else
                        {
                            relatedFlag = 0;
                        }

                        // string.Concat on the object array calls ToString on each element, so the
                        // '|' chars become separators; for contact ID X, flag 1 and lookupDateTime
                        // T the message is RelateKiosk@|X|1|T.
                        var relatedParts = new object[] { string.Intern("RelateKiosk@"), '|', this.currentContact.ID.ToString(), '|', relatedFlag.ToString(), '|', this.lookupDateTime };
                        var relatedMessage = string.Concat(relatedParts);

                        // SendMessageToWindow gets true for this related-contact message and false
                        // for the new-case message below.
                        this.SendMessageToWindow(relatedMessage, true);

                        if (logger != null)
                        {
                            logger.WriteEntry(string.Intern("RETURN REQUEST DATA SENT"));
                        }
                        this.Status = TaskStatus.ReplySent;
                    }
                    else
                    {
                        if (this.settings.Category == Category.NewCase)
                        {
                            if (this.IsDatabasePathMatch() == true)
                            {
                                if (logger != null)
                                {
                                    logger.WriteEntry(string.Intern("PACKET OF DATA PREPARED (NOT RELATED CASE)"));
                                }

                                var newCaseFlag = 0;
                                if (this.settings.EnableSPLogContactName == true)
                                {
                                    newCaseFlag = 1;
                                }
                                else
                                {
                                    newCaseFlag = 0;
                                }

                                // If capturedContactId is null, Concat writes it as empty text, so
                                // with flag 1 and lookupDateTime T the message becomes
                                // NewCaseKiosk@||1|T.
                                var newCaseParts = new object[] { string.Intern("NewCaseKiosk@"), '|', this.capturedContactId, '|', newCaseFlag.ToString(), '|', this.lookupDateTime };
                                var newCaseMessage = string.Concat(newCaseParts);

                                this.SendMessageToWindow(newCaseMessage, false);

                                if (logger != null)
                                {
                                    logger.WriteEntry(string.Intern("RETURN REQUEST DATA SENT"));
                                }

                                this.Status = TaskStatus.ReplySent;

                            }
                            else
                            {
                                if (logger != null)
                                {
                                    logger.WriteEntry(string.Intern("A PROBLEM HAS OCCURRED WHILE TRYING TO CREATE A NEW CASE OUT OF THE CONTACT (OPEN CASE + CONTACT)"));
                                }
                                return 0;
                            }
                        }
                    }

                    return 1;
                }

                // Reached when the first part matches none of the request names above.
                return 0 /* FALSE */;
            }
            catch (Exception exception)
            {
                // Any exception from the checks or a handler ends here, and Status keeps whatever
                // value it had when the exception was thrown.
                if (logger != null)
                {
                    logger.WriteEntry(string.Intern("** PXACT001.CTI: AN ERROR HAS OCCURRED AT PROCESSNEWTASK: ") + exception.Message + string.Intern(" **"));
                }
                return 0 /* FALSE */;
            }
        }
    }
}
