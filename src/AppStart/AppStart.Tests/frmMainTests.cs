/*
 * Drives the launcher's main form through NUnit tests by opening real form instances, simulating
 * drops, clicks and checkbox changes, and checking both the controls and the files saved under the
 * shared application-data folder. TestForm exposes the form's protected drag handlers and finds
 * controls by name, with each registered entry looked up through its numbered MenuStrip. SetUp
 * deletes the saved list and settings files and moves into a fresh temporary folder; TearDown
 * disposes every form opened through Open, restores the current directory and deletes that folder.
 * Several tests open a second form to prove that state was written to disk. Tests that change
 * permissions or start scripts call chmod, libc and /bin/sh, so they need a Unix-like system.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;

namespace AppStart.Tests
{
    /// <summary>
    /// Windowsと同じ形でファイルをドロップできるフォーム
    /// </summary>
    class TestForm : frmMain
    {
        public void Drop(string path)
        {
            // Hands a FileDrop payload holding a single path straight to OnDragDrop, with no key
            // state, position zero and every effect allowed.
            OnDragDrop(new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { path }), 0, 0, 0, DragDropEffects.All, DragDropEffects.None));
        }

        public DragDropEffects DragEffect(IDataObject data)
        {
            DragEventArgs e = new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
            // The effect starts as None, so data the form does not accept comes back as None.
            OnDragEnter(e);
            return e.Effect;
        }

        public T Find<T>(string name) where T : Control
        {
            // Searches all nested controls, not just direct children, and takes the first match; a
            // control of another type with that name throws on the cast.
            Control[] found = Controls.Find(name, true);
            return found.Length > 0 ? (T)found[0] : null;
        }

        /// <summary>
        /// 登録したエントリ(メニューの親項目)
        /// </summary>
        public ToolStripMenuItem Entry(int no)
        {
            // Each entry lives in its own MenuStrip named menuStrip plus its index, with the entry
            // as the strip's first item; null means no entry at that index.
            MenuStrip strip = Find<MenuStrip>("menuStrip" + no);
            return strip == null ? null : (ToolStripMenuItem)strip.Items[0];
        }
    }

    [TestFixture]
    public class frmMainTests
    {
        /// <summary>
        /// Shared folder holding Serial.dat, where the entry list is saved, and
        /// AppStartSettings.dat; tests read and write these files directly.
        /// </summary>
        static readonly string DataFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\起動ランチャー\";
        /// <summary>
        /// Shortcut the form writes into the user's Startup folder while the startup checkbox is
        /// on.
        /// </summary>
        static readonly string LinkPath = Environment.GetFolderPath(Environment.SpecialFolder.Startup) + "\\起動ランチャー.lnk";
        string oldDir;
        string workDir;
        /// <summary>
        /// Every form a test opened, kept so TearDown can dispose it even after Close.
        /// </summary>
        List<TestForm> forms = new List<TestForm>();

        [SetUp]
        public void SetUp()
        {
            // Removing both saved files makes each test start with no entries and default
            // settings.
            File.Delete(DataFolder + "Serial.dat");
            File.Delete(DataFolder + "AppStartSettings.dat");
            oldDir = Environment.CurrentDirectory;
            // A random folder name under temp keeps one run's files apart from another's.
            workDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(workDir);
            Environment.CurrentDirectory = workDir;
        }

        [TearDown]
        public void TearDown()
        {
            foreach (TestForm form in forms)
                form.Dispose();
            forms.Clear();
            // The previous directory is restored before the delete so the process is not standing
            // in the folder being removed.
            Environment.CurrentDirectory = oldDir;
            Directory.Delete(workDir, true);
        }

        /// <summary>
        /// 起動(新しいfrmMainを表示してLoadを通す)
        /// </summary>
        TestForm Open()
        {
            // Show raises Load, where the form reads the saved list and settings, so each new
            // instance acts like a fresh program start.
            TestForm form = new TestForm();
            forms.Add(form);
            form.Show();
            return form;
        }

        string MakeFile(string relative, string text)
        {
            // Creates any missing parent folders and returns the absolute path, ready to drop.
            string path = Path.Combine(workDir, relative);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        [Test]
        public void StartShowsTitleAndDropExplanation()
        {
            TestForm form = Open();

            Assert.AreEqual("起動ランチャー Ver1.06", form.Text);
            Assert.IsTrue(form.Find<Label>("lblExplanation").Visible);
            Assert.IsFalse(form.Find<Label>("lblDelExplanation").Visible);
            // No saved list exists after SetUp, so no entry strip has been built.
            Assert.IsNull(form.Entry(0));
        }

        [Test]
        public void DroppedFileBecomesSavedEntry()
        {
            TestForm form = Open();
            string file = MakeFile("memo.txt", "memo");

            // FileDrop data is accepted with every effect, while plain text is refused with None.
            Assert.AreEqual(DragDropEffects.All, form.DragEffect(new DataObject(DataFormats.FileDrop, new[] { file })));
            Assert.AreEqual(DragDropEffects.None, form.DragEffect(new DataObject(DataFormats.Text, "memo")));
            form.Drop(file);

            StringAssert.EndsWith("memo.txt", form.Entry(0).Text);
            Assert.IsNotNull(form.Entry(0).Image);
            // The list is saved as soon as the drop is handled, without closing the form.
            Assert.IsTrue(File.Exists(DataFolder + "Serial.dat"));
            Assert.IsFalse(form.Find<Label>("lblExplanation").Visible);
            Assert.IsTrue(form.Find<Label>("lblDelExplanation").Visible);
        }

        [Test]
        public void DroppedFolderListsItsTreeInDropDown()
        {
            TestForm form = Open();
            MakeFile(@"tools/readme.txt", "");
            MakeFile(@"tools/sub/deep.txt", "");

            form.Drop(Path.Combine(workDir, "tools"));

            ToolStripItemCollection items = form.Entry(0).DropDownItems;
            // The asserted order puts readme.txt first and sub second; sub carries its own nested
            // drop-down one level deeper.
            Assert.AreEqual(2, items.Count);
            StringAssert.EndsWith("readme.txt", items[0].Text);
            StringAssert.EndsWith("sub", items[1].Text);
            ToolStripItemCollection subItems = ((ToolStripMenuItem)items[1]).DropDownItems;
            Assert.AreEqual(1, subItems.Count);
            StringAssert.EndsWith("deep.txt", subItems[0].Text);
        }

        /// <summary>
        /// libc calls that read and change the effective user id of the test process.
        /// </summary>
        [DllImport("libc")]
        static extern uint geteuid();
        [DllImport("libc")]
        static extern int seteuid(uint euid);

        [Test]
        public void UnreadableSubfolderIsListedEmpty()
        {
            MakeFile(@"tools/readme.txt", "");
            string locked = Path.Combine(workDir, @"tools/locked");
            Directory.CreateDirectory(locked);
            // Mode 000 removes every permission, so listing the folder's contents fails.
            Process.Start("chmod", "000 '" + locked + "'").WaitForExit();
            AppInfo appInfo = new AppInfo();
            //rootは権限を無視するので、読み取りはnobodyとして行う
            uint user = geteuid();
            // Only when running as root (uid 0) is the user switched, and it is switched back in
            // finally; other users already obey the 000 mode.
            if (user == 0) seteuid(65534);
            try
            {
                // Calls the static GetSubfolders directly, filling appInfo through ref, instead of
                // going through a drop.
                frmMain.GetSubfolders(ref appInfo, Path.Combine(workDir, "tools"));
            }
            finally
            {
                if (user == 0) seteuid(0);
                // Restoring 755 is needed before TearDown, since the recursive delete cannot enter
                // a folder with no permissions.
                Process.Start("chmod", "755 '" + locked + "'").WaitForExit();
            }

            // subDirList holds both readme.txt and locked, so the unreadable folder is still
            // listed, just with no children.
            Assert.AreEqual(2, appInfo.subDirList.Count);
            StringAssert.EndsWith("locked", ((AppInfo)appInfo.subDirList[1]).Path);
            Assert.AreEqual(0, ((AppInfo)appInfo.subDirList[1]).subDirList.Count);
        }

        /// <summary>
        /// 実行するとマーカーファイルを書くスクリプトを作る
        /// </summary>
        string MakeScript(string relative, string marker)
        {
            // The marker file appears only if the launched script really ran.
            string script = MakeFile(relative, "#!/bin/sh\necho started > '" + marker + "'\n");
            // Marking it executable lets the launcher start it directly.
            Process.Start("chmod", "+x '" + script + "'").WaitForExit();
            return script;
        }

        static bool WaitFor(string path)
        {
            // Polls every 100 ms for at most 100 tries, about ten seconds, because started
            // processes run asynchronously.
            for (int i = 0; i < 100 && !File.Exists(path); i++)
                Thread.Sleep(100);
            return File.Exists(path);
        }

        [Test]
        public void ClickStartsFileAndDropDownItem()
        {
            TestForm form = Open();
            string marker1 = Path.Combine(workDir, "marker1");
            string marker2 = Path.Combine(workDir, "marker2");
            form.Drop(MakeScript("run.sh", marker1));
            MakeScript(@"box/inner.sh", marker2);
            form.Drop(Path.Combine(workDir, "box"));

            // Entry 0 is the script file and entry 1 the box folder, whose first drop-down item is
            // inner.sh.
            form.Entry(0).PerformClick();
            form.Entry(1).DropDownItems[0].PerformClick();

            Assert.IsTrue(WaitFor(marker1), "ファイルのエントリが起動しない");
            Assert.IsTrue(WaitFor(marker2), "フォルダのドロップダウン項目が起動しない");
            // A folder entry must also have double-click handling attached.
            Assert.IsTrue(form.Entry(1).DoubleClickEnabled, "フォルダのダブルクリックが結び付いていない");
        }

        [Test]
        public void DeleteRemovesEntrySavesAndRelabels()
        {
            TestForm form = Open();
            form.Drop(MakeFile("a.txt", "a"));
            form.Drop(MakeFile("b.txt", "b"));

            // The first context-menu item on the first entry's strip deletes that entry.
            form.Find<MenuStrip>("menuStrip0").ContextMenuStrip.Items[0].PerformClick();

            // After a.txt is deleted, b.txt moves down to index 0 and is reachable as menuStrip0.
            StringAssert.EndsWith("b.txt", form.Entry(0).Text);
            Assert.IsNull(form.Entry(1));
            // A second form reads the saved file, proving the deletion was written out.
            TestForm restarted = Open();
            StringAssert.EndsWith("b.txt", restarted.Entry(0).Text);
            Assert.IsNull(restarted.Entry(1));

            // Deleting the last entry brings back the drop explanation and hides the delete hint.
            form.Find<MenuStrip>("menuStrip0").ContextMenuStrip.Items[0].PerformClick();

            Assert.IsNull(form.Entry(0));
            Assert.IsTrue(form.Find<Label>("lblExplanation").Visible);
            Assert.IsFalse(form.Find<Label>("lblDelExplanation").Visible);
        }

        [Test]
        public void RestartRestoresSavedList()
        {
            TestForm form = Open();
            form.Drop(MakeFile("a.txt", "a"));
            form.Drop(Path.GetDirectoryName(MakeFile(@"box/b.txt", "b")));
            form.Close();

            // The new form must rebuild both the file entry and the folder's tree from disk.
            TestForm restarted = Open();

            StringAssert.EndsWith("a.txt", restarted.Entry(0).Text);
            StringAssert.EndsWith("box", restarted.Entry(1).Text);
            StringAssert.EndsWith("b.txt", restarted.Entry(1).DropDownItems[0].Text);
            Assert.IsFalse(restarted.Find<Label>("lblExplanation").Visible);
        }

        [Test]
        public void FileWithTypeNotAllowedIsRefused()
        {
            //許可された項目の後ろに許可されていない型を入れたリスト
            object data = Activator.CreateInstance(typeof(frmMain).Assembly.GetType("AppStart.Reference+CAppInfo"));
            ArrayList list = (ArrayList)data.GetType().GetField("AppInfoList").GetValue(data);
            AppInfo appInfo = new AppInfo();
            appInfo.Path = MakeFile("a.txt", "a");
            appInfo.EexName = "a.txt";
            appInfo.FileKind = 1;
            list.Add(appInfo);
            // Version is serializable but not an allowed type, so loading must fail even though
            // the valid entry comes first.
            list.Add(new Version(1, 0));
            using (FileStream fs = new FileStream(DataFolder + "Serial.dat", FileMode.Create))
                new BinaryFormatter().Serialize(fs, data);

            TestForm form = Open();

            // Not even the valid a.txt entry is restored, so the whole list is rejected.
            Assert.IsNull(form.Entry(0));
            Assert.IsTrue(form.Find<Label>("lblExplanation").Visible);
            //読めなかったファイルは閉じられていて、次のドロップは保存できる
            form.Drop(MakeFile("b.txt", "b"));
            StringAssert.EndsWith("b.txt", form.Entry(0).Text);
        }

        [Test]
        public void TopMostFollowsBoxAndIsRestored()
        {
            //壊れた設定ファイルから始めても保存できる
            File.WriteAllText(DataFolder + "AppStartSettings.dat", "");
            TestForm form = Open();

            // Checking the box alone sets TopMost, and the setting carries over into the next
            // form.
            form.Find<CheckBox>("chkTopDisp").Checked = true;
            Assert.IsTrue(form.TopMost);
            form.Close();

            TestForm restarted = Open();
            Assert.IsTrue(restarted.Find<CheckBox>("chkTopDisp").Checked);
            Assert.IsTrue(restarted.TopMost);
        }

        [Test]
        public void StartupShortcutWrittenWhenCheckedDeletedWhenNot()
        {
            // With default settings, opening and closing once writes the startup shortcut.
            Open().Close();

            byte[] link = File.ReadAllBytes(LinkPath);
            // Decoding with Encoding.Default mirrors how MakeShortcut writes the target path, NUL
            // terminator included.
            string target = Encoding.Default.GetString(link);
            StringAssert.Contains(Application.ExecutablePath + "\0", target);

            TestForm restarted = Open();
            Assert.IsTrue(restarted.Find<CheckBox>("chkSturtupShortcut").Checked);
            restarted.Find<CheckBox>("chkSturtupShortcut").Checked = false;
            restarted.Close();

            // Closing with the box cleared removes the shortcut, and the cleared state is saved as
            // well.
            Assert.IsFalse(File.Exists(LinkPath));
            Assert.IsFalse(Open().Find<CheckBox>("chkSturtupShortcut").Checked);
        }

        [Test]
        public void ButtonHidesAndShowsSettings()
        {
            TestForm form = Open();
            Button button = form.Find<Button>("btnSettingHide");

            // Each click toggles the settings panel and swaps the button text between ＋ and －.
            button.PerformClick();
            Assert.IsFalse(form.Find<Panel>("pnlSetting").Visible);
            Assert.AreEqual("＋", button.Text);

            button.PerformClick();
            Assert.IsTrue(form.Find<Panel>("pnlSetting").Visible);
            Assert.AreEqual("－", button.Text);
        }
    }
}
