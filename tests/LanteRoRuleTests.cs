/*
 * Exercises the LanteRo rules through the inherited Tasks, Api and form members and the Support
 * helpers. Most tests start a capture from a built line and settings string, then check the record
 * count, form.Status or the last record id. Later tests call ContactRecord, ContactSearch,
 * LookupService and FileLogger directly. The counts assume a seed database of three contacts and
 * two companies, with two of the contacts sharing the last name used in the Stone captures.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Act.Framework.Lookups;
using LanteRo;
using Xunit;

/// <summary>The rules, branches and error paths the LanteRo jobs rest on.</summary>
public class LanteRoRuleTests : LanteRoTest
{
    [Fact]
    public void ParseSettings_ABadValueStopsTheTask_TooFewEntriesLeaveTheDefaults()
    {
        // Replacing the mode value with a non-numeric one makes the settings unreadable, so the
        // task stops before any contact is written and the count stays at the seed's three.
        Tasks.StartProcessingJALVIVIKMessage(Support.Capture("Dan Fox", "", "Fox"), Support.Settings(2).Replace("nMode'0", "nMode'x"));
        Assert.Equal(3, Api.GetRecordCount());
        // A settings string with only two entries is not rejected: the missing entries keep their
        // defaults, under which no contact is created and the form ends in NewContactRequested.
        Tasks.StartProcessingJALVIVIKMessage(Support.Capture("Dan Fox", "", "Fox"), "nGridDefaultRowToDisplay'2;nMode'0");
        Assert.Equal(3, Api.GetRecordCount());
        Assert.Equal(TaskStatus.NewContactRequested, form.Status);
    }

    [Fact]
    public void CaptureModes_AmbiguousMatchesAreReported_FirstMatchIsTaken_UnknownModeDoesNothing()
    {
        // Two seed contacts match this name; with settings 32 the ambiguity is reported as
        // NoNewContact instead of one being chosen.
        Tasks.StartProcessingJALVIVIKMessage(Support.Capture("Stone", "", "Stone"), Support.Settings(32));
        Assert.Equal(TaskStatus.NoNewContact, form.Status);
        // With settings 8 the first of the two matches is taken, which the test expects to be
        // Support.Bob.
        Tasks.StartProcessingJALVIVIKMessage(Support.Capture("Stone", "", "Stone"), Support.Settings(8));
        Assert.Equal(Support.Bob, Tasks.GetLastRecordId());
        // No seed contact has this name: settings 64 is not a known mode, so nothing is created,
        // while settings 32 below creates a fourth record.
        Tasks.StartProcessingJALVIVIKMessage(Support.Capture("Eve Moss", "", "Moss"), Support.Settings(64));
        Assert.Equal(3, Api.GetRecordCount());
        Tasks.StartProcessingJALVIVIKMessage(Support.Capture("Eve Moss", "", "Moss"), Support.Settings(32));
        Assert.Equal(4, Api.GetRecordCount());
    }

    [Fact]
    public void CaptureModes_SeveralMatches_ThePromptCreatesANewContactOrCancels()
    {
        // Settings 4 with dialog 1 brings up ContactDialog for the two matches; Cancel leaves the
        // count at three and the status NewContactRequested, while New below creates a fourth
        // contact and reports NewContactCreated.
        Support.WhenShown<ContactDialog>(d => Support.Click(d, "&Cancel"),
            () => Tasks.StartProcessingJALVIVIKMessage(Support.Capture("Stone", "", "Stone"), Support.Settings(4, dialog: 1)));
        Assert.Equal(3, Api.GetRecordCount());
        Assert.Equal(TaskStatus.NewContactRequested, form.Status);
        Support.WhenShown<ContactDialog>(d => Support.Click(d, "&New"),
            () => Tasks.StartProcessingJALVIVIKMessage(Support.Capture("Stone", "", "Stone"), Support.Settings(4, dialog: 1)));
        Assert.Equal(4, Api.GetRecordCount());
        Assert.Equal(TaskStatus.NewContactCreated, form.Status);
    }

    [Fact]
    public void CaptureModes_SeveralMatches_TheBrowserTakesTheContactShown_OrCancelsWithoutContactOrCompany()
    {
        // With dialog 0 the choice goes through ContactBrowserForm; cancelling gives NoNewContact,
        // and the company count staying at two shows the company named in the line was not created
        // either.
        Support.WhenShown<ContactBrowserForm>(b => Support.Click(b, "Cancel"),
            () => Tasks.StartProcessingJALVIVIKMessage(Support.Capture("Stone", "Acme", "Stone"), Support.Settings(16, dialog: 0)));
        Assert.Equal(TaskStatus.NoNewContact, form.Status);
        Assert.Equal(2, Support.CompanyCount(form.Framework));
        string[] styled = null;
        Support.WhenShown<ContactBrowserForm>(b =>
        {
            // Records the name of the grid's backing table and the mapping name of its first table
            // style, so the test can check that the style targets that table.
            styled = new[] { Support.Field<DataTable>(b, "gridTable").TableName, b.ContactGrid.TableStyles[0].MappingName };
            // The arrow moves from the first match to the next, so Ok takes the second matching
            // contact, Support.Carla.
            Support.Click(b, "->");
            Support.Click(b, "Ok");
        }, () => Tasks.StartProcessingJALVIVIKMessage(Support.Capture("Stone", "", "Stone"), Support.Settings(4, dialog: 0)));
        Assert.Equal(Support.Carla, Tasks.GetLastRecordId());
        Assert.Equal(styled[0], styled[1]);
    }

    [Fact]
    public void Capture_AnExistingCompanyIsLinked_NotCreatedAgain()
    {
        // Both captures name the same company; the second must link its contact to the existing
        // company rather than add one, so the count stays at two.
        Tasks.StartProcessingJALVIVIKMessage(Support.Capture("Dan Fox", "Northwind", "Fox"), Support.Settings(2));
        Tasks.StartProcessingJALVIVIKMessage(Support.Capture("Eve Moss", "Northwind", "Moss"), Support.Settings(2));
        Assert.Equal("Northwind", form.Framework.Contacts.GetLinkedCompany(Support.Contact(form.Framework, Tasks.GetLastRecordId())).Name);
        Assert.Equal(2, Support.CompanyCount(form.Framework));
    }

    [Fact]
    public void Differences_EachFormListsTheOldAndNewValue_SkipsUnusableNewValues()
    {
        // Starts from a normal capture line and replaces parts 7 and 8, the two e-mail parts
        // compared below.
        string[] parts = Support.Capture("Ann Lee", "", "Lee").Split('|');
        parts[7] = "ann@new.example";
        // A new value on this host counts as unusable, so its difference must be left out of every
        // result.
        parts[8] = "admin@mailhost.example";
        Tasks.StartProcessingJALVIVIKMessage(string.Join("|", parts), Support.Settings(4));
        ContactRecord old = new ContactRecord();
        // The old record gets default settings before its line is split, and only parts 7 and 8
        // are filled.
        old.SetState(new TaskSettings());
        old.SplitLine("|||||||ann@old.example|old@example", '|');
        string compared = "", appended = "", changed = "";
        Assert.True(Api.CompareRecords(ref compared, old));
        Assert.True(Api.AppendDifferences(ref appended, old));
        Assert.True(Api.AppendChanges(ref changed, old));
        // All three ways of listing differences must put the old part-7 value directly before the
        // new one and leave out part 8 entirely, old value included.
        foreach (string text in new[] { compared, appended, changed })
        {
            Assert.StartsWith("ann@old.exampleann@new.example", text);
            Assert.DoesNotContain("@mailhost", text);
            Assert.DoesNotContain("old@example", text);
        }
    }

    [Fact]
    public void ContactRecord_SplitsAndMapsItsParts()
    {
        ContactRecord record = new ContactRecord();
        // The trailing separator still yields an empty fifth part, so five parts are counted.
        Assert.Equal(5, record.SplitLine("a|Ann|Lee|x\u001Fy|", '|'));
        Assert.Equal("Ann Lee", record.GetDisplayName());
        string joined = "";
        // JoinParts ends every part with a newline and turns the unit separator inside part 3 into
        // one too, giving six lines for five parts.
        Assert.True(record.JoinParts(ref joined));
        Assert.Equal("a\nAnn\nLee\nx\ny\n\n", joined);
        // With 19 parts the display name comes from part 4 instead of parts 1 and 2.
        record.SplitLine("0|1|2|3|Mr Fox|5|6|7|8|9|10|11|12|13|14|15|Germany|17|18", '|');
        Assert.Equal("Mr Fox", record.GetDisplayName());
        Assert.Equal("18", record.GetPart18());
        // An unrecognised part-16 value is returned unchanged; a recognised one, below, is
        // replaced by a fixed mapped string.
        Assert.Equal("Germany", record.GetMappedPart16());
        record.SplitLine("0|1|2|3|4|5|6|7|8|9|10|11|12|13|14|15|职工", '|');
        Assert.Equal("1医保分类=1&!# 医保类型=1", record.GetMappedPart16());
    }

    [Fact]
    public void SetUserSelectedFields_ReadsKeyHashValuePairs_StopsAtAPairWithoutHash()
    {
        // An empty string sets nothing and returns false.
        Assert.False(Api.SetUserSelectedFields("", true));
        // Entries are split on the double tilde and each key from its value on '#'; the third
        // entry has no '#', yet the call still returns true.
        Assert.True(Api.SetUserSelectedFields("160#A~~161#B~~162C~~", true));
        Assert.Equal("A", Api.GetFieldValue(160));
        Assert.Equal("B", Api.GetFieldValue(161));
        // A non-numeric key makes the call return false, but the entry read before it is kept;
        // field 160 coming back empty shows each call clears what the previous one set.
        Assert.False(Api.SetUserSelectedFields("163#D~~x#E~~", true));
        Assert.Equal("D", Api.GetFieldValue(163));
        Assert.Equal("", Api.GetFieldValue(160));
    }

    [Fact]
    public void ContactSearch_BuildsCriteriaForPhoneWordsAndEmptyInput()
    {
        ContactSearch search = new ContactSearch(form.Framework);
        // A phone search gives a single contains-criterion, which also ends the list.
        Criteria[] phone = search.BuildCriteriaFromInput("555", true);
        Assert.Equal(OperatorEnum.StringContains, phone.Single().Operator);
        Assert.Equal(LogicalOperator.End, phone.Single().LogicalOperator);
        // Each word yields three criteria joined by Or, and the words are joined by And: two words
        // give six, one word gives three, and the last criterion carries End.
        Criteria[] words = search.BuildCriteriaFromInput("Bob Stone", false);
        Assert.Equal(6, words.Length);
        Assert.Equal(new[] { LogicalOperator.Or, LogicalOperator.Or, LogicalOperator.And }, words.Take(3).Select(c => c.LogicalOperator).ToArray());
        Assert.Equal(LogicalOperator.End, words.Last().LogicalOperator);
        Assert.Equal(3, search.BuildCriteriaFromInput("Bob", false).Length);
        // Empty input still builds criteria, the first one comparing against the literal NULL.
        Assert.Equal("NULL", search.BuildCriteriaFromInput("", false)[0].Value);
    }

    [Fact]
    public void LookupService_SplitsZipCodesAndExtractsDigits()
    {
        string rest = "unset";
        // A hyphenated code comes back with the hyphen removed and the remainder cleared.
        Assert.Equal("123456789", LookupService.SplitZipCode("12345-6789", ref rest));
        Assert.Equal("", rest);
        // Spaces are dropped; a nine-digit code without a hyphen is cut after five digits, and the
        // last four go to the remainder.
        Assert.Equal("12345", LookupService.SplitZipCode("123 45", ref rest));
        Assert.Equal("12345", LookupService.SplitZipCode("123456789", ref rest));
        Assert.Equal("6789", rest);
        // A code shorter than five digits comes back padded with a trailing space.
        Assert.Equal("1234 ", LookupService.SplitZipCode("1234", ref rest));
        // ExtractDigits keeps only digits, while CleanNumericText also keeps commas and the
        // decimal point and drops the currency sign and letters.
        Assert.Equal("5550100", LookupService.ExtractDigits("(555) 010-0"));
        Assert.Equal("1,234.50", LookupService.CleanNumericText("$1,234.50 USD"));
    }

    [Fact]
    public void FileLogger_WritesEntries_NeedsAFolderInThePath_RotatesABigLog()
    {
        string folder = Support.NewFolder();
        FileLogger logger = new FileLogger(folder + "\\log.txt");
        Assert.True(logger.WriteEntry("first"));
        // A path with no folder part makes WriteEntry fail and return false.
        Assert.False(new FileLogger("nofolder.txt").WriteEntry("lost"));
        // This entry pushes the log past the size that triggers rotation on the next write.
        logger.WriteEntry(new string('x', 520000));
        Assert.True(logger.WriteEntry("after rotation"));
        // The logger is closed before the files are read.
        logger.Close2();
        // After rotation the earlier content sits in log.old, and the fresh log.txt holds the new
        // entry between asterisks.
        Assert.Contains("first", File.ReadAllText(Path.Combine(folder, "log.old")));
        Assert.Contains("*** after rotation *** ", File.ReadAllText(Path.Combine(folder, "log.txt")));
        Assert.DoesNotContain("first", File.ReadAllText(Path.Combine(folder, "log.txt")));
    }
}
