/*
 * Drives account registration and login through the real forms, with a fresh copy of the template
 * database for each test. Submit opens a form the way MainMenu does, with closeEventFlag raised
 * and the menu as owner, fills the id and password boxes and clicks the named button; the tests
 * then expect the flag lowered again. Results are read back through DBUtil from USER_TABLE.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace WedgeShots.Tests
{
    public class AccountTests : IDisposable
    {
        public AccountTests()
        {
            TestSettings.Reset();
        }

        //閉じた後の削除タスク(Task.Run)が次のテストのDB入れ替えと重ならないように待つ
        public void Dispose()
        {
            Thread.Sleep(300);
        }

        //MainMenuと同じく closeEventFlag を立てて開き、入力してボタンを押す
        private static T Submit<T>(T form, MainMenu menu, string id, string password, string button) where T : Form
        {
            menu.closeEventFlag = true;
            form.Owner = menu;
            form.Show();
            StartTests.Control<TextBox>(form, "userIdTextBox").Text = id;
            StartTests.Control<TextBox>(form, "passwordTextBox").Text = password;
            StartTests.Control<Button>(form, button).PerformClick();
            return form;
        }

        [Fact]
        public void OwnerRegistersThenSubUserIsAddedAndRemoved()
        {
            using (MainMenu menu = new MainMenu())
            {
                // With no users yet, the add registers the owner and the form disposes itself.
                Assert.True(Submit(AccountForm.Instance, menu, "owner", "pass", "addButton").IsDisposed);
                Assert.False(menu.closeEventFlag);
                string[] owner = DBUtil.SelectLoginOwnerData("USER_TABLE");
                Assert.Equal("owner", owner[1]);
                // Only the hash of the password with HASH_KEY appended is stored.
                Assert.Equal(MD5Hash.HashCheck("pass" + MD5Hash.HASH_KEY), owner[2]);

                // Instance gives a new form here because the first one was disposed; with an owner
                // present, the add creates a sub user and the form stays open.
                AccountForm form = Submit(AccountForm.Instance, menu, "sub", "word", "addButton");
                ListBox list = StartTests.Control<ListBox>(form, "userListBox");
                Assert.Equal("sub", Assert.Single(list.Items));
                // The list shows only sub users, and column 3 of the first returned row carries
                // the mode.
                Assert.Equal("SUB", DBUtil.SelectDataArray("USER_TABLE")[0][3]);
                list.SelectedIndex = 0;
                StartTests.Control<Button>(form, "deleteButton").PerformClick();
                Assert.Empty(list.Items);
                form.Close();
                Assert.False(menu.closeEventFlag);
            }
            // After the delete only the owner row remains.
            Assert.Single(DBUtil.SelectDataArray("USER_TABLE"));
        }

        [Fact]
        public void OwnerAndSubUserLogInWithTheirMode()
        {
            // AddUser seeds both users directly, without the form.
            AccountForm.AddUser("owner", "pass", "OWNER");
            AccountForm.AddUser("sub", "word", "SUB");
            using (MainMenu menu = new MainMenu())
            {
                ToolStripItem account = StartTests.Control<ToolStripMenuItem>(menu, "acountToolStripMenuItem");
                Assert.True(Submit(LoginForm.Instance, menu, "owner", "pass", "loginButton").IsDisposed);
                Assert.Equal("OWNER", menu.loginMode);
                Assert.True(account.Enabled);

                // Cleared so the SUB check below can only pass through the second login.
                menu.loginMode = "";
                Submit(LoginForm.Instance, menu, "sub", "word", "loginButton");
                Assert.Equal("SUB", menu.loginMode);
                Assert.False(account.Enabled);
                Assert.False(menu.closeEventFlag);
            }
        }

        [Fact]
        public void EmptyTakenAndWrongPairAreRefused()
        {
            // AddUser returns null on success and something else on refusal: empty id, empty
            // password, and an id already taken, here with another mode.
            Assert.NotNull(AccountForm.AddUser("", "pass", "OWNER"));
            Assert.NotNull(AccountForm.AddUser("owner", "", "OWNER"));
            Assert.Null(AccountForm.AddUser("owner", "pass", "OWNER"));
            Assert.NotNull(AccountForm.AddUser("owner", "other", "SUB"));
            Assert.Single(DBUtil.SelectDataArray("USER_TABLE"));
            using (MainMenu menu = new MainMenu())
            using (LoginForm form = new LoginForm { Owner = menu })
            {
                // Wrong password and unknown id are both refused, and the menu stays in FIRST
                // mode.
                Assert.NotNull(form.Login("owner", "wrong"));
                Assert.NotNull(form.Login("other", "pass"));
                Assert.Equal("FIRST", menu.loginMode);
            }
        }
    }
}
