/*
 * Two parallel lookup tables map the same integer record ids to labels: FieldNameCatalog holds
 * Japanese-text labels and supports both forward and reverse lookup, while FieldDisplayNameCatalog
 * holds English labels and supports forward lookup only. Both start empty and are filled by
 * Populate, then read with TryGetValue; Set, Remove and Clear change entries afterwards.
 * MessageDialog is a small fixed-size, topmost dialog that shows one message with a single button
 * that closes it.
 */
using System; 
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Data.OleDb;

using Act.Framework;


namespace LanteRo
{
//--------------------------------------------------------------------------------
public class FieldNameCatalog : System.Collections.DictionaryBase 
{
	/// <summary>
	/// The catalog starts empty until Populate runs. Populate uses Add, which throws
	/// ArgumentException on a key that is already present, so call Clear before repopulating. Set
	/// instead removes any existing entry before adding, so it works as an insert-or-replace.
	/// </summary>
	public FieldNameCatalog 
	()
	{

	}
//--------------------------------------------------------------------------------
public void Populate
(
)
{

	// ***** 処理（区分ドメイン情報登録）

		Dictionary.Add(128,string.Intern("リモートPC"));
		Dictionary.Add(129,string.Intern("ネットカフェPC"));
		Dictionary.Add(130,string.Intern("ゲストPC"));
		Dictionary.Add(131,string.Intern("社内共有PC"));
		Dictionary.Add(132,string.Intern("社内専用PC"));
		Dictionary.Add(133,string.Intern("携帯(非PIM連携)"));
		Dictionary.Add(134,string.Intern("スマートフォン"));
		Dictionary.Add(135,string.Intern("他社掲示板書込禁止"));
		Dictionary.Add(136,string.Intern("モバイルゲートウェイ"));
		Dictionary.Add(137,string.Intern("リモートアクセスゲートウェイ"));
		Dictionary.Add(138,string.Intern("携帯(PIM連携)"));
		// Key 68 sits inside the 128–143 run and 139 is never added, so callers cannot treat the
		// ids as a contiguous range.
		Dictionary.Add(68,string.Intern("ゲートウェイ"));
		Dictionary.Add(140,string.Intern("携帯(PIM連携(MIME))"));
		Dictionary.Add(141,string.Intern("スマートフォン(PIM連携(MIME))"));
		Dictionary.Add(142,string.Intern("携帯(PIM連携(htmlmail))"));
		Dictionary.Add(143,string.Intern("スマートフォン(PIM連携(htmlmail))"));
}
//--------------------------------------------------------------------------------
public void Remove
(
 int recordId
)
{
	// ***** 処理（辞書より削除）
	Dictionary.Remove(recordId);

}
//--------------------------------------------------------------------------------
public new void Clear
(

)
{
	// ***** 処理（辞書をクリア）
   	Dictionary.Clear() ;
}
//--------------------------------------------------------------------------------
public void Set
(
	 int recordId,
	 string text 
)
{

	// ***** 処理（区分ドメイン情報登録）

	if (Dictionary.Contains(recordId) == true)
	{
		// ***** 該当データ削除
		Dictionary.Remove(recordId) ;
		// ***** 該当データ追加
		Dictionary.Add(recordId, text) ;
	}
	else
	{
		// ***** データ追加
		Dictionary.Add(recordId, text) ;
	}

}
//--------------------------------------------------------------------------------
public bool TryGetValue
(
int recordId ,
ref string text 

)
{

		// The caller's text is written only when the key exists. For example, id 130 returns true
		// and sets text, while id 139 returns false and leaves text as it was.
		bool ret = false;

	// ***** 処理（区分ドメイン情報抽出）


	if (Dictionary.Contains(recordId) == true) 
	{
		text = (string)Dictionary[recordId] ;			

		ret = true ;
		}
		else
		{
		ret = false;
}

return ret ;

}
//--------------------------------------------------------------------------------
public bool FindKey
(
string text ,
ref int recordId 

)
{

		// This reverse lookup scans every entry linearly and compares values with
		// string.CompareTo, which is a culture-sensitive comparison rather than an ordinal one.
		bool ret = false;

	// ***** 処理（区分ドメイン情報抽出）

		foreach(DictionaryEntry entry in Dictionary) 
		{
			if (entry.Value.ToString().CompareTo(text) == 0) 
			{
				// When several ids share the same text, the first one found wins, and hashtable
				// enumeration order is not insertion order.
				recordId = (int)entry.Key ;
				ret = true ;
				break;
			}
		}

// On a miss, recordId keeps the value the caller passed in.
return ret ;

}
//--------------------------------------------------------------------------------
}



//--------------------------------------------------------------------------------
public class FieldDisplayNameCatalog : System.Collections.DictionaryBase 
{
	/// <summary>
	/// Uses the same ids as FieldNameCatalog, so an id found in one table can be looked up in the
	/// other to get the matching English label. This class has no reverse lookup.
	/// </summary>
	public FieldDisplayNameCatalog 
	()
	{

	}
//--------------------------------------------------------------------------------
public void Populate
(
)
{

	// ***** 処理（区分ドメイン情報登録）

		Dictionary.Add(128,string.Intern("Remote"));
		Dictionary.Add(129,string.Intern("PC-Cafe"));
		Dictionary.Add(130,string.Intern("Guest"));
		Dictionary.Add(131,string.Intern("UserPC"));
		Dictionary.Add(132,string.Intern("UserPC(Dedicated)"));
		Dictionary.Add(133,string.Intern("Mobilephone(Non-PIM)"));
		Dictionary.Add(134,string.Intern("Smartphone"));
		Dictionary.Add(135,string.Intern("Forum-No-Entry"));
		Dictionary.Add(136,string.Intern("ModGateway"));
		Dictionary.Add(137,string.Intern("RemoteGateway"));
		Dictionary.Add(138,string.Intern("Mobilephone(PIM)"));
		Dictionary.Add(68,string.Intern("Gateway"));
		Dictionary.Add(140,string.Intern("Mobilephone(PIM-MIME)"));
		Dictionary.Add(141,string.Intern("Smartphone(PIM-MIME)"));
		Dictionary.Add(142,string.Intern("Mobilephone(PIM-HTMLMail)"));
		Dictionary.Add(143,string.Intern("Smartphone(PIM-HTMLMail)"));
}
//--------------------------------------------------------------------------------
public void Remove
(
 int recordId
)
{
	// ***** 処理（辞書より削除）
	Dictionary.Remove(recordId);

}
//--------------------------------------------------------------------------------
public new void Clear
(

)
{
	// ***** 処理（辞書をクリア）
   	Dictionary.Clear() ;
}
//--------------------------------------------------------------------------------
public void Set
(
	 int recordId,
	 string text 
)
{

	// ***** 処理（区分ドメイン情報登録）

	if (Dictionary.Contains(recordId) == true)
	{
		// ***** 該当データ削除
		Dictionary.Remove(recordId) ;
		// ***** 該当データ追加
		Dictionary.Add(recordId, text) ;
	}
	else
	{
		// ***** データ追加
		Dictionary.Add(recordId, text) ;
	}

}
//--------------------------------------------------------------------------------
public bool TryGetValue
(
int recordId ,
ref string text 

)
{

		// Same contract as FieldNameCatalog.TryGetValue: text changes only when the method returns
		// true.
		bool ret = false;

	// ***** 処理（区分ドメイン情報抽出）


	if (Dictionary.Contains(recordId) == true) 
	{
		text = (string)Dictionary[recordId] ;			

		ret = true ;
		}
		else
		{
		ret = false;
}

return ret ;

}
//--------------------------------------------------------------------------------
}



//--------------------------------------------------------------------------------
public class MessageDialog : System.Windows.Forms.Form
{
	private System.Windows.Forms.Label lblmessage;
	private System.Windows.Forms.Button btnok;

	/// <summary>
	/// The container holds designer components and is released in Dispose.
	/// </summary>
	private System.ComponentModel.Container components = null;

public MessageDialog()
{
	InitializeComponent();
}

/// <summary>
/// Managed components are disposed only when disposing is true, then the base Form releases its own
/// resources.
/// </summary>
protected override void Dispose( bool disposing )
{
	if( disposing )
	{
		if(components != null)
		components.Dispose();
	}
	base.Dispose( disposing );
}

/// <summary>
/// Setting AcceptButton to btnok makes the Enter key trigger the same Close handler as clicking the
/// button.
/// </summary>
private void InitializeComponent()
{
this.lblmessage = new System.Windows.Forms.Label();
this.btnok = new System.Windows.Forms.Button();
this.SuspendLayout();
// 
// lblmessage
// 
this.lblmessage.Location = new System.Drawing.Point(5, 6);
this.lblmessage.Name = "lblmessage";
this.lblmessage.Size = new System.Drawing.Size(304, 18);
this.lblmessage.TabIndex = 0;
this.lblmessage.Text = "このプログラムは、プロセス管理から起動してください。";
// 
// btnok
// 
this.btnok.Location = new System.Drawing.Point(121, 32);
this.btnok.Name = "btnok";
this.btnok.Size = new System.Drawing.Size(72, 24);
this.btnok.TabIndex = 1;
this.btnok.Text = "開く(&O)";
this.btnok.Click += new System.EventHandler(this.Handle_btnok_Click);
// 
// wf_Message
// 
this.AcceptButton = this.btnok;
this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
this.ClientSize = new System.Drawing.Size(314, 63);
this.Controls.Add(this.btnok);
this.Controls.Add(this.lblmessage);
this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
this.MaximizeBox = false;
this.MinimizeBox = false;
this.Name = "wf_Message";
this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
this.Text = "Message";
this.TopMost = true;
this.ResumeLayout(false);
}




//******************************************
private void Handle_btnok_Click(object sender, System.EventArgs e)
{
	this.Close();
}




}
//--------------------------------------------------------------------------------
}
