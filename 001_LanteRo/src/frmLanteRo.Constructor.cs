/*
 * Builds the capture form's starting state. Text fields start empty and flags start false. The
 * local time is recorded once, and the fixed name tables are filled, each entry resolved through
 * StringResolver.Decode and interned. Settings and the data source get fresh objects, the designer
 * layout is applied with ConfigureForm, and only after that are the splash flag, editing flags,
 * selection and Framework set. Values assigned after ConfigureForm therefore win over anything it
 * sets for the same members.
 */
using System;
using System.Windows.Forms;
using Act.Framework;
using Act.Shared.Collections;
namespace LanteRo
{
	public partial class frmLanteRo : System.Windows.Forms.Form, IdalroVelAct2005
	{
		/// <summary>
		/// All tables and the settings and dataSource objects exist before ConfigureForm runs.
		/// Framework is assigned only after it returns.
		/// </summary>
		public frmLanteRo()
        {
	        replyText = "";
	        statusMessage = "";
	        userSelectedFields = "";
	        isLoggedIn = false;
	        // DateTime.Now.ToString() gives local time in the current culture's format, so the
	        // text layout depends on machine settings. It is taken once here, not per lookup.
	        lookupDateTime = System.DateTime.Now.ToString();
	        capturedContactId = "";
	        // Eight entries. Index 1 names the contact field that GetCompanyMatchResult reads.
	        // Interning means every equal string in the process shares one instance.
	        checkColumns = new string [] { 
	         string.Intern(StringResolver.Decode(
""
,
49241181
)), string.Intern(StringResolver.Decode(
""
,
2048689864
)), string.Intern(StringResolver.Decode(
""
,
1019747590
)), string.Intern(StringResolver.Decode(
""
,
934848545
)), string.Intern(StringResolver.Decode(
""
,
1581456689
)), string.Intern(StringResolver.Decode(
""
,
1699230338
)), string.Intern(StringResolver.Decode(
""
,
525980652
)), string.Intern(StringResolver.Decode(
""
,
107733573
)) };
	        // Seventeen entries, the same length as companyNames.
	        contactFieldNames = new string [] { 
	         string.Intern(StringResolver.Decode(
""
,
311309655
)), string.Intern(StringResolver.Decode(
""
,
1644522071
)), string.Intern(StringResolver.Decode(
""
,
20284915
)), string.Intern(StringResolver.Decode(
""
,
589108360
)), string.Intern(StringResolver.Decode(
""
,
1904999539
)), string.Intern(StringResolver.Decode(
""
,
1021224694
)), string.Intern(StringResolver.Decode(
""
,
1305013917
)), string.Intern(StringResolver.Decode(
""
,
1075591705
)), string.Intern(StringResolver.Decode(
""
,
84875615
)), string.Intern(StringResolver.Decode(
""
,
1954928139
)), string.Intern(StringResolver.Decode(
""
,
133442876
)), string.Intern(StringResolver.Decode(
""
,
700801407
)), string.Intern(StringResolver.Decode(
""
,
1472151719
)), string.Intern(StringResolver.Decode(
""
,
1596395275
)), string.Intern(StringResolver.Decode(
""
,
1066067291
)), string.Intern(StringResolver.Decode(
""
,
1899636860
)), string.Intern(StringResolver.Decode(
""
,
1974823815
)) };
	        // Seventeen entries, each decoded once at construction.
	        companyNames = new string [] { 
	         string.Intern(StringResolver.Decode(
""
,
1245760899
)), string.Intern(StringResolver.Decode(
""
,
6136278
)), string.Intern(StringResolver.Decode(
""
,
1284507903
)), string.Intern(StringResolver.Decode(
""
,
868187625
)), string.Intern(StringResolver.Decode(
""
,
1060728644
)), string.Intern(StringResolver.Decode(
""
,
810165996
)), string.Intern(StringResolver.Decode(
""
,
2070680069
)), string.Intern(StringResolver.Decode(
""
,
1730929149
)), string.Intern(StringResolver.Decode(
""
,
1679593613
)), string.Intern(StringResolver.Decode(
""
,
788759440
)), string.Intern(StringResolver.Decode(
""
,
77866628
)), string.Intern(StringResolver.Decode(
""
,
44063963
)), string.Intern(StringResolver.Decode(
""
,
239805851
)), string.Intern(StringResolver.Decode(
""
,
1393279100
)), string.Intern(StringResolver.Decode(
""
,
498011517
)), string.Intern(StringResolver.Decode(
""
,
33653063
)), string.Intern(StringResolver.Decode(
""
,
1056274134
)) };
	        // Two entries.
	        contactNameFields = new string [] { 
	         string.Intern(StringResolver.Decode(
""
,
2093148778
)), string.Intern(StringResolver.Decode(
""
,
1416505273
)) };
	        // Thirteen entries.
	        companyFields = new string [] { 
	         string.Intern(StringResolver.Decode(
""
,
488995366
)), string.Intern(StringResolver.Decode(
""
,
723534468
)), string.Intern(StringResolver.Decode(
""
,
2108693073
)), string.Intern(StringResolver.Decode(
""
,
1326733730
)), string.Intern(StringResolver.Decode(
""
,
1080242774
)), string.Intern(StringResolver.Decode(
""
,
1809012093
)), string.Intern(StringResolver.Decode(
""
,
1808809027
)), string.Intern(StringResolver.Decode(
""
,
330984152
)), string.Intern(StringResolver.Decode(
""
,
648385388
)), string.Intern(StringResolver.Decode(
""
,
1560269238
)), string.Intern(StringResolver.Decode(
""
,
2080643546
)), string.Intern(StringResolver.Decode(
""
,
600329553
)), string.Intern(StringResolver.Decode(
""
,
982622573
)) };
	        // Seven entries, the same length as companyAltFieldNames.
	        companyShortFields = new string [] { 
	         string.Intern(StringResolver.Decode(
""
,
1267594377
)), string.Intern(StringResolver.Decode(
""
,
1107508377
)), string.Intern(StringResolver.Decode(
""
,
335695790
)), string.Intern(StringResolver.Decode(
""
,
1693094060
)), string.Intern(StringResolver.Decode(
""
,
1388956395
)), string.Intern(StringResolver.Decode(
""
,
1387029595
)), string.Intern(StringResolver.Decode(
""
,
1398064658
)) };
	        // Seven entries.
	        companyAltFieldNames = new string [] { 
	         string.Intern(StringResolver.Decode(
""
,
834356075
)), string.Intern(StringResolver.Decode(
""
,
97088494
)), string.Intern(StringResolver.Decode(
""
,
1005662858
)), string.Intern(StringResolver.Decode(
""
,
225405926
)), string.Intern(StringResolver.Decode(
""
,
232465254
)), string.Intern(StringResolver.Decode(
""
,
1227147289
)), string.Intern(StringResolver.Decode(
""
,
1031527742
)) };
	        // Sixteen entries.
	        attachmentNames = new string [] { 
	         string.Intern(StringResolver.Decode(
""
,
1992553411
)), string.Intern(StringResolver.Decode(
""
,
561649039
)), string.Intern(StringResolver.Decode(
""
,
1782915006
)), string.Intern(StringResolver.Decode(
""
,
667148344
)), string.Intern(StringResolver.Decode(
""
,
415877585
)), string.Intern(StringResolver.Decode(
""
,
1650730144
)), string.Intern(StringResolver.Decode(
""
,
1797045665
)), string.Intern(StringResolver.Decode(
""
,
1410641494
)), string.Intern(StringResolver.Decode(
""
,
1251289347
)), string.Intern(StringResolver.Decode(
""
,
1284551473
)), string.Intern(StringResolver.Decode(
""
,
826886195
)), string.Intern(StringResolver.Decode(
""
,
204265130
)), string.Intern(StringResolver.Decode(
""
,
1206659179
)), string.Intern(StringResolver.Decode(
""
,
1399403264
)), string.Intern(StringResolver.Decode(
""
,
479181844
)), string.Intern(StringResolver.Decode(
""
,
1422294681
)) };
	        // Three entries.
	        attachmentPaths = new string [] { 
	         string.Intern(StringResolver.Decode(
""
,
170659911
)), string.Intern(StringResolver.Decode(
""
,
1746433714
)), string.Intern(StringResolver.Decode(
""
,
188429887
)) };
	        // Sixty-nine entries, the largest table. All of them are decoded here, so each new
	        // form pays that cost once, up front.
	        attachmentSizes = new string [] { 
	         string.Intern(StringResolver.Decode(
""
,
1242727702
)), string.Intern(StringResolver.Decode(
""
,
923953233
)), string.Intern(StringResolver.Decode(
""
,
1279781121
)), string.Intern(StringResolver.Decode(
""
,
1057583310
)), string.Intern(StringResolver.Decode(
""
,
952401104
)), string.Intern(StringResolver.Decode(
""
,
792180315
)), string.Intern(StringResolver.Decode(
""
,
1816728186
)), string.Intern(StringResolver.Decode(
""
,
695084120
)), string.Intern(StringResolver.Decode(
""
,
582149198
)), string.Intern(StringResolver.Decode(
""
,
391906872
)), string.Intern(StringResolver.Decode(
""
,
1865355257
)), string.Intern(StringResolver.Decode(
""
,
1883287147
)), string.Intern(StringResolver.Decode(
""
,
1094268476
)), string.Intern(StringResolver.Decode(
""
,
2000579132
)), string.Intern(StringResolver.Decode(
""
,
777484351
)), string.Intern(StringResolver.Decode(
""
,
1963739263
)), string.Intern(StringResolver.Decode(
""
,
1916818760
)), string.Intern(StringResolver.Decode(
""
,
1012954029
)), string.Intern(StringResolver.Decode(
""
,
893120894
)), string.Intern(StringResolver.Decode(
""
,
1664765961
)), string.Intern(StringResolver.Decode(
""
,
1097083056
)), string.Intern(StringResolver.Decode(
""
,
1333060555
)), string.Intern(StringResolver.Decode(
""
,
2004436530
)), string.Intern(StringResolver.Decode(
""
,
2003702677
)), string.Intern(StringResolver.Decode(
""
,
1198627964
)), string.Intern(StringResolver.Decode(
""
,
866207865
)), string.Intern(StringResolver.Decode(
""
,
1184691265
)), string.Intern(StringResolver.Decode(
""
,
180370416
)), string.Intern(StringResolver.Decode(
""
,
2146145041
)), string.Intern(StringResolver.Decode(
""
,
355174231
)), string.Intern(StringResolver.Decode(
""
,
822277460
)), string.Intern(StringResolver.Decode(
""
,
835002947
)), string.Intern(StringResolver.Decode(
""
,
626455859
)), string.Intern(StringResolver.Decode(
""
,
44035367
)), string.Intern(StringResolver.Decode(
""
,
2131903234
)), string.Intern(StringResolver.Decode(
""
,
107574509
)), string.Intern(StringResolver.Decode(
""
,
712772290
)), string.Intern(StringResolver.Decode(
""
,
1651549376
)), string.Intern(StringResolver.Decode(
""
,
830513902
)), string.Intern(StringResolver.Decode(
""
,
2022451676
)), string.Intern(StringResolver.Decode(
""
,
746633046
)), string.Intern(StringResolver.Decode(
""
,
955646024
)), string.Intern(StringResolver.Decode(
""
,
1214896467
)), string.Intern(StringResolver.Decode(
""
,
1018734622
)), string.Intern(StringResolver.Decode(
""
,
1533417737
)), string.Intern(StringResolver.Decode(
""
,
1548747973
)), string.Intern(StringResolver.Decode(
""
,
1880101366
)), string.Intern(StringResolver.Decode(
""
,
351169645
)), string.Intern(StringResolver.Decode(
""
,
429174828
)), string.Intern(StringResolver.Decode(
""
,
1583147648
)), string.Intern(StringResolver.Decode(
""
,
709846731
)), string.Intern(StringResolver.Decode(
""
,
409340652
)), string.Intern(StringResolver.Decode(
""
,
1425022664
)), string.Intern(StringResolver.Decode(
""
,
81667753
)), string.Intern(StringResolver.Decode(
""
,
1238830478
)), string.Intern(StringResolver.Decode(
""
,
2057150794
)), string.Intern(StringResolver.Decode(
""
,
1067000350
)), string.Intern(StringResolver.Decode(
""
,
1423562091
)), string.Intern(StringResolver.Decode(
""
,
2006438993
)), string.Intern(StringResolver.Decode(
""
,
86193239
)), string.Intern(StringResolver.Decode(
""
,
1754972697
)), string.Intern(StringResolver.Decode(
""
,
1636357770
)), string.Intern(StringResolver.Decode(
""
,
696422726
)), string.Intern(StringResolver.Decode(
""
,
226974967
)), string.Intern(StringResolver.Decode(
""
,
1717113059
)), string.Intern(StringResolver.Decode(
""
,
1030352310
)), string.Intern(StringResolver.Decode(
""
,
1256831288
)), string.Intern(StringResolver.Decode(
""
,
1050233109
)), string.Intern(StringResolver.Decode(
""
,
2016159545
)) };
	        // Eight entries, the same length as checkColumns.
	        lookupValueFields = new string [] { 
	         string.Intern(StringResolver.Decode(
""
,
669909842
)), string.Intern(StringResolver.Decode(
""
,
1250966973
)), string.Intern(StringResolver.Decode(
""
,
265269384
)), string.Intern(StringResolver.Decode(
""
,
182440127
)), string.Intern(StringResolver.Decode(
""
,
1018152865
)), string.Intern(StringResolver.Decode(
""
,
918132915
)), string.Intern(StringResolver.Decode(
""
,
141437032
)), string.Intern(StringResolver.Decode(
""
,
118164088
)) };
	        // Both start cleared: no length reported yet, and a last length of 0.
	        hasReportedLength = false;
	        lastLength = 0;
	        // A fresh TaskSettings per form. Its ShowSplash is overwritten after ConfigureForm,
	        // and the capture code reads and writes its other members while running.
	        settings = new TaskSettings();
	      	// The capture code takes the company lookup value from this object through GetPart6,
	      	// so it must exist before any capture routine runs.
	      	dataSource = new ContactRecord();
	      	// Both start unset; nothing in this constructor assigns them later.
	      	connectionWatcher = null;
	      	components = null;
	        //
	        // Required for Windows Form Designer support
	        //
	        ConfigureForm();
	        // Set after ConfigureForm, so the form always starts with ShowSplash true whatever
	        // ConfigureForm or the TaskSettings defaults did.
	        settings.ShowSplash = true;
	        isEditing = false;
	        isDirty = false;
	        // No contact is selected when the form opens.
	        SelectedContact = null;
	        // The Act framework object is created last. isLoggedIn was set to false above, and
	        // nothing here changes it.
	        Framework = new Act.Framework.ActFramework();
	    }
	}
}
