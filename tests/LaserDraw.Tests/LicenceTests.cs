using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace LaserDraw.Tests
{
	public class LicenceTests
	{
		static object Field(Form f, string name)
		{
			return typeof(FormIDSet).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f);
		}

		/// <summary>
		/// ライセンス登録: OK with a wrong ID (an "LDR" one with a digit where only letters can
		/// stand, and an empty one, which chkID's exception path refuses) is refused and changes
		/// nothing.
		/// </summary>
		[Theory]
		[InlineData("山田太郎", "LDR0000000000")]
		[InlineData("山田太郎", "")]
		public void RegistrationRefusesWrongIdAndChangesNothing(string name, string id)
		{
			Ui.TakeMessages();
			byte[] iniBefore = System.IO.File.Exists(Ui.IniPath) ? System.IO.File.ReadAllBytes(Ui.IniPath) : null;
			string userBefore = Form1.userName;

			DialogResult result = Ui.Do(() =>
			{
				FormIDSet f = new FormIDSet();
				try
				{
					((TextBox)Field(f, "textBoxName")).Text = name;
					((TextBox)Field(f, "textBoxID")).Text = id;
					MethodInfo ok = typeof(FormIDSet).GetMethod("buttonOK_Click", BindingFlags.Instance | BindingFlags.NonPublic);
					ok.Invoke(f, new object[] { Field(f, "buttonOK"), EventArgs.Empty });
					return f.DialogResult;
				}
				finally { f.Dispose(); }
			});

			Assert.Equal(new[] { "ライセンスIDが違います" }, Ui.TakeMessages());
			// The dialog stays open: no result is set.
			Assert.Equal(DialogResult.None, result);
			Assert.False(Form1.SherUserFlag);
			Assert.Equal(userBefore, Form1.userName);
			Assert.Equal("", Form1.userID);
			byte[] iniAfter = System.IO.File.Exists(Ui.IniPath) ? System.IO.File.ReadAllBytes(Ui.IniPath) : null;
			Assert.Equal(iniBefore, iniAfter);
			Assert.False(Ui.Do(() => Ui.Get<Button>("buttonNcSave").Enabled));
		}
	}
}
