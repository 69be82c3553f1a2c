/*
 * Main launcher window: the user drops files or folders on it, and each one becomes a menu bar in
 * a scrolling panel that launches that path. SerialAppInfo is the shared in-memory list, and it is
 * written to Serial.dat under the common application data folder whenever an entry is added or
 * removed. MakeMenu builds one menu per entry and gives its context menu the entry's list index,
 * so deletion rebuilds every menu from the saved file to keep those indexes matching. Window
 * options are saved separately in AppStartSettings.dat on closing and restored on loading, and
 * closing also creates or removes a shortcut in the user's Startup folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;
using CommonUtil;

namespace AppStart
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// 起動アプリ情報を格納するバイナリーデータ
        /// </summary>
        private Reference.CAppInfo SerialAppInfo = new Reference.CAppInfo();

        public frmMain()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Form-Load
        /// </summary>
        private void frmMain_Load(object sender, EventArgs e)
        {
            //起動アプリ情報の読み込み
            SerialReadAppInfo();

            //シリアライズするデータファイルの保存場所(システム) 
            string seiFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\起動ランチャー\";
            if (!File.Exists(seiFolderPath))
            {
                // Directory.CreateDirectory does nothing when the folder already exists.
                Directory.CreateDirectory(seiFolderPath);
            }
            //保存ファイル名 
            string seiFilePath = seiFolderPath + "AppStartSettings.dat";

            // When the settings file is missing or unreadable, the catch leaves the checkboxes at
            // their designer defaults: start-up shortcut checked, always-on-top unchecked.
            FileStream fs = null;
            try
            {
                //シリアライズ化されたオブジェクトのストリーム 
                fs = new FileStream(seiFilePath, FileMode.Open, FileAccess.Read);
                //デシリアライズ処理 
                BinaryFormatter bf = new BinaryFormatter();
                // Only the listed types may be created from the file; any other type throws and
                // falls into the catch.
                bf.Binder = new SerialBinder();
                AppStartSettings data;

                // デシリアライズメソッド 
                data = (AppStartSettings)bf.Deserialize(fs);

                // Setting Checked raises CheckedChanged when the value changes, which applies
                // TopMost immediately.
                chkTopDisp.Checked = data.chkTopDisp;
                chkSturtupShortcut.Checked = data.chkSturtupShortcut;

                //ストリームを閉じる 
                fs.Close();
            }
            catch
            {
                //読み込めなかったときもストリームを閉じる
                if (fs != null) fs.Close();
            }

        }
        /// <summary>
        /// Form-Closing
        /// </summary>
        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            //起動時に起動する設定を保存
            if (chkSturtupShortcut.Checked)
                Util.MakeShortcut(Environment.GetFolderPath(Environment.SpecialFolder.Startup), @"起動ランチャー.lnk");
            else
                File.Delete(Environment.GetFolderPath(Environment.SpecialFolder.Startup) + "\\起動ランチャー.lnk");

            //設定を保存
            AppStartSettings writeData;

            // Both fields are assigned before the struct is used, as a local struct variable must
            // be fully assigned before it is passed to Serialize.
            writeData.chkTopDisp = chkTopDisp.Checked;
            writeData.chkSturtupShortcut = chkSturtupShortcut.Checked;

            //シリアライズするデータファイルの保存場所(システム) 
            string seiFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\起動ランチャー\";

            //保存ファイル名 
            string seiFilePath = seiFolderPath + "AppStartSettings.dat";

            // FileMode.Create overwrites the previous file; any failure is swallowed, so the
            // window still closes and the old settings may remain.
            try
            {
                //シリアライズ化されたオブジェクトのストリーム 
                FileStream fs = new FileStream(seiFilePath, FileMode.Create, FileAccess.Write);
                //シリアライズ処理 
                BinaryFormatter sbf = new BinaryFormatter();

                // シリアライズメソッド 
                sbf.Serialize(fs, writeData);

                //ストリームを閉じる 
                fs.Close();
            }
            catch { }
        }
        /// <summary>
        /// DragDrop
        /// </summary>
        private void frmMain_DragDrop(object sender, DragEventArgs e)
        {
            //EXEファイルフルパス
            string[] exeFullNames = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            // Only the first of the dropped paths is registered.
            string exeFullName = exeFullNames[0];

            // Takes the text after the last backslash as the display name: for C:\Tools\a.exe,
            // exePos is 8 and Substring(9, 5) gives a.exe; a path with no backslash gives exePos
            // -1 and the whole string.
            int exePos = exeFullName.LastIndexOf(@"\");
            //EXEファイル名(拡張子付き)
            string exeName = exeFullName.Substring(exePos + 1, exeFullName.Length - exePos - 1);
            //起動アプリ情報格納へ
            AppInfo appInfo = WriteAppInfo(exeFullName, exeName);
            //アイコンとメニューの作成
            MakeMenu(ref appInfo, SerialAppInfo.AppInfoList.Count - 1);
        }
        /// <summary>
        /// DragEnter
        /// </summary>
        private void frmMain_DragEnter(object sender, DragEventArgs e)
        {
            //ファイルがドラッグされている場合のみ受け付ける
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.All;
            else
                e.Effect = DragDropEffects.None;
        }
        /// <summary>
        /// 起動アプリ情報登録処理
        /// </summary>
        private AppInfo WriteAppInfo(string exeFullName, string exeName)
        {
            //起動アプリ情報格納クラスへ
            AppInfo appInfo = new AppInfo();
            // Builds the entry, appends it, and saves the whole list straight away, so the new
            // entry is always last; the drop handler relies on that when it passes Count - 1 as
            // its index.
            appInfo.GroupID = 0;
            appInfo.ExeID = Reference.GetExeNo();
            appInfo.Path = exeFullName;
            appInfo.EexName = exeName;
            try
            {
                // If extraction throws, Icon stays null and MakeMenu shows the name without an
                // image.
                appInfo.Icon = Icon.ExtractAssociatedIcon(exeFullName);
            }
            catch (Exception ex) { }

            //フォルダであるかどうか
            if (!Directory.Exists(appInfo.Path)) appInfo.FileKind = (int)Reference.FileKind.file;
            else if (Directory.Exists(appInfo.Path)) appInfo.FileKind = (int)Reference.FileKind.dir;

            // Adds children only when the path is a directory; for a file this call changes
            // nothing.
            GetSubfolders(ref appInfo, appInfo.Path);

            SerialAppInfo.AppInfoList.Add(appInfo);
            //リストデータのシリアライズ書き込みを行う
            SerialWriteAppInfo();

            return appInfo;
        }
        /// <summary>
        /// リストデータをファイルにシリアライズ書き込みを行う
        /// </summary>
        private void SerialWriteAppInfo()
        {
            //シリアライズするデータファイルの保存場所 
            string seiFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\起動ランチャー\";
            // Creates the folder if needed, then overwrites Serial.dat with the full list, icons
            // included; exceptions are not caught here and reach the caller.
            Directory.CreateDirectory(seiFolderPath);
            //シリアライズ情報の保存ファイル名 
            string seiFilePath = seiFolderPath + "Serial.dat";

            //シリアライズ化されたオブジェクトのストリーム 
            FileStream fs = new FileStream(seiFilePath, FileMode.Create, FileAccess.Write);
            //シリアライズ処理 
            BinaryFormatter bf = new BinaryFormatter();
            // シリアライズメソッド 
            bf.Serialize(fs, SerialAppInfo);

            //ストリームを閉じる 
            fs.Close();
        }
        /// <summary>
        /// ファイルからデータをシリアライズ読み込みを行う
        /// </summary>
        private void SerialReadAppInfo()
        {
            //シリアライズするデータファイルの保存場所 
            string seiFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\起動ランチャー\";
            //保存ファイル名 
            string seiFilePath = seiFolderPath + "Serial.dat";

            // A missing or rejected file leaves SerialAppInfo as it was, and the label update
            // below still runs.
            FileStream fs = null;
            try
            {
                //シリアライズ化されたオブジェクトのストリーム 
                fs = new FileStream(seiFilePath, FileMode.Open, FileAccess.Read);
                //デシリアライズ処理 
                BinaryFormatter bf = new BinaryFormatter();
                bf.Binder = new SerialBinder();
                Reference.CAppInfo data;

                // デシリアライズメソッド 
                data = (Reference.CAppInfo)bf.Deserialize(fs);

                // The lists are then replaced by the deserialized ones, so positions in the loaded
                // AppInfoList become the indexes passed to MakeMenu.
                SerialAppInfo.AppGroupList.Clear();
                SerialAppInfo.AppInfoList.Clear();
                //グループ情報取得
                SerialAppInfo.AppGroupList = data.AppGroupList;
                //アプリ情報取得
                SerialAppInfo.AppInfoList = data.AppInfoList;

                for (int i = 0; i < SerialAppInfo.AppInfoList.Count; i++)
                {
                    AppInfo appInfo = (AppInfo)SerialAppInfo.AppInfoList[i];
                    //アイコンとメニューの作成
                    MakeMenu(ref appInfo, i);
                }

                //ストリームを閉じる 
                fs.Close();
            }
            catch(Exception ex)
            {
                //読み込めなかったときもストリームを閉じる
                if (fs != null) fs.Close();
            }

            // With at least one entry the drag hint is hidden and the right-click delete hint is
            // shown; with none, the reverse.
            if (SerialAppInfo.AppInfoList.Count > 0)
            {
                lblExplanation.Visible = false;
                lblDelExplanation.Visible = true;
            }
            else
            {
                lblExplanation.Visible = true;
                lblDelExplanation.Visible = false;
            }
        }
        /// <summary>
        /// アイコンとメニューの作成
        /// </summary>
        private void MakeMenu(ref AppInfo appInfo, int ArrayNo)
        {
            string appFullName = appInfo.Path;

            MenuStrip btnIco = new MenuStrip();
            // The name carries the entry's list index.
            btnIco.Name = "menuStrip" + Convert.ToString(ArrayNo);

            // パネルにメニューを追加する 
            pnlShortCut.Controls.Add(btnIco);
            // Docking to the top stacks one menu bar per entry inside the auto-scrolling panel.
            btnIco.Dock = DockStyle.Top;
            btnIco.RenderMode = ToolStripRenderMode.System;

            ToolStripMenuItem parent_menu = new ToolStripMenuItem();
            parent_menu.Text = appInfo.EexName;
            if (appInfo.Icon != null)
                parent_menu.Image = appInfo.Icon.ToBitmap();

            //コンテキストメニュー
            ContMenu appMenu = new ContMenu(this, ArrayNo);
            // The context menu keeps ArrayNo, so right-click then delete removes this entry
            // through DeleteIco.
            btnIco.ContextMenuStrip = appMenu;

            // The lambda captures the local appFullName, so each menu launches its own path.
            if (appInfo.FileKind == (int)Reference.FileKind.file)
            {
                // Asignment of Delegate（Anonymous method)
                parent_menu.Click += delegate(object sender, EventArgs e)
                {
                    //起動プログラム
                    System.Diagnostics.Process.Start(appFullName);
                };
            }
            else if (appInfo.FileKind == (int)Reference.FileKind.dir)
            {
                // Folder items use double click, so a single click can open the submenu of the
                // folder's contents.
                parent_menu.DoubleClickEnabled = true;
                // Asignment of Delegate（Anonymous method)
                parent_menu.DoubleClick += delegate(object sender, EventArgs e)
                {
                    //起動プログラム
                    System.Diagnostics.Process.Start(appFullName);
                };
            }

            btnIco.Items.Add(parent_menu);
            if (appInfo.FileKind == (int)Reference.FileKind.dir)
            {
                // The submenu is filled from the child list built when the folder was added, not
                // from a new scan of the disk.
                SetSubMenu(appInfo, ref parent_menu);
            }

            if (SerialAppInfo.AppInfoList.Count > 0)
            {
                lblExplanation.Visible = false;
                lblDelExplanation.Visible = true;
            }
            else
            {
                lblExplanation.Visible = true;
                lblDelExplanation.Visible = false;
            }
        }

        /// <summary>
        /// 指定フォルダ以下にあるフォルダ/EXEファイル一覧を取得する(再帰)
        /// </summary>
        /// <param name="folderName">フォルダ名</param>
        public static void GetSubfolders(ref AppInfo appinfo, string folderName)
        {
            // Fills appinfo.subDirList depth first: every file in the folder as a file entry, then
            // every subfolder as a dir entry whose own list is filled by recursion. For C:\Tools
            // holding a.exe and a folder Bin with b.exe, the list becomes a.exe, then Bin with its
            // own list holding b.exe.
            if (Directory.Exists(folderName))
            {
                //ファイルの取得
                string[] files;
                try
                {
                    // If the file list cannot be read, the method returns before the subfolder
                    // pass, so the folder keeps no children at all.
                    files = Directory.GetFiles(folderName, "*.*");
                }
                catch (UnauthorizedAccessException)
                {
                    //読み取りできないフォルダは中身を一覧にしない
                    return;
                }
                foreach (string file in files)
                {
                    //EXEファイル名(拡張子付き)
                    int exePos = file.LastIndexOf(@"\");
                    string exeName = file.Substring(exePos + 1, file.Length - exePos - 1);

                    AppInfo newAppInfo = new AppInfo();
                    //起動アプリ情報格納
                    newAppInfo.GroupID = 0;
                    // Each child also takes a number from the shared counter.
                    newAppInfo.ExeID = Reference.GetExeNo();
                    newAppInfo.Path = file;
                    newAppInfo.EexName = exeName;
                    try
                    {
                        newAppInfo.Icon = Icon.ExtractAssociatedIcon(file);
                    }
                    catch (Exception ex) { }
                    newAppInfo.FileKind = (int)Reference.FileKind.file;

                    appinfo.subDirList.Add(newAppInfo);
                }

                //フォルダの取得
                foreach (string dir in Directory.GetDirectories(folderName))
                {
                    //EXEファイル名(拡張子付き)
                    int exePos = dir.LastIndexOf(@"\");
                    string exeName = dir.Substring(exePos + 1, dir.Length - exePos - 1);

                    AppInfo newAppInfo = new AppInfo();
                    //起動アプリ情報格納
                    newAppInfo.GroupID = 0;
                    newAppInfo.ExeID = Reference.GetExeNo();
                    newAppInfo.Path = dir;
                    newAppInfo.EexName = exeName;
                    try
                    {
                        newAppInfo.Icon = Icon.ExtractAssociatedIcon(dir);
                    }
                    catch (Exception ex) { }
                    newAppInfo.FileKind = (int)Reference.FileKind.dir;

                    appinfo.subDirList.Add(newAppInfo);

                    GetSubfolders(ref newAppInfo, dir);
                }
            }
        }
        /// <summary>
        /// 孫メニューの作成
        /// </summary>
        public static void SetSubMenu(AppInfo appInfo, ref ToolStripMenuItem topItem)
        {
            // Adds one item per child under topItem and recurses for children that have their own
            // list, so the menu nesting mirrors the folder tree.
            foreach (AppInfo info in appInfo.subDirList)
            {
                // Declared inside the loop, so each click handler captures the path of its own
                // child.
                string file = info.Path;
                Icon icon = null;

                ToolStripMenuItem child_menu = new ToolStripMenuItem(info.EexName);
                if (icon != null)
                    child_menu.Image = icon.ToBitmap();

                // Every child, file or folder, launches its path on a single click.
                child_menu.Click += delegate(object sender, EventArgs e)
                {
                    //起動プログラム
                    System.Diagnostics.Process.Start(file);
                };

                topItem.DropDownItems.Add(child_menu);

                if (info.subDirList.Count > 0)
                {
                    SetSubMenu(info, ref child_menu);
                }
            }
        }

        /// <summary>
        /// ドラッグアイテムの削除処理
        /// </summary>
        /// <param name="arrayNo">削除する起動アプリ情報のリスト番号</param>
        public void DeleteIco(int arrayNo)
        {
            // Removes every entry menu from the panel before the list changes, so no menu is left
            // holding an index that has shifted.
            System.Collections.ArrayList panelMenus = new System.Collections.ArrayList();
            foreach (Control menu in pnlShortCut.Controls)
            {
                if (menu is MenuStrip)
                {
                    panelMenus.Add(menu);
                }
            }
            foreach (Control control in panelMenus)
            {
                pnlShortCut.Controls.Remove(control);
            }
            //起動アプリ情報から消去
            SerialAppInfo.AppInfoList.RemoveAt(arrayNo);
            //リストデータのシリアライズ書き込みを行う
            SerialWriteAppInfo();
            //パネル内にメニューを再設置
            SerialReadAppInfo();

            if (SerialAppInfo.AppInfoList.Count > 0)
            {
                lblExplanation.Visible = false;
                lblDelExplanation.Visible = true;
            }
            else
            {
                lblExplanation.Visible = true;
                lblDelExplanation.Visible = false;
            }
        }
        /// <summary>
        /// 常にディスクトップの手前へ表示するかどうか
        /// </summary>
        private void chkTopDisp_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps the window above other windows while checked; this value is also what closing
            // saves.
            this.TopMost = chkTopDisp.Checked;
        }

        /// <summary>
        /// 設定画面の表示非表示
        /// </summary>
        private void btnSettingHide_Click(object sender, EventArgs e)
        {
            // The button reads minus while the settings panel is shown and plus while it is
            // hidden.
            if(!pnlSetting.Visible)
            {
                pnlSetting.Visible = true;
                btnSettingHide.Text = @"－";
            }
            else if (pnlSetting.Visible)
            {
                pnlSetting.Visible = false;
                btnSettingHide.Text = @"＋";
            }
        }

        /// <summary>
        /// 設定情報を格納する構造体
        /// </summary>
        [Serializable]
        public struct AppStartSettings
        {
            /// <summary>
            /// Mirrors the two checkboxes; it is written on closing and read on loading under the
            /// same file name.
            /// </summary>
            public bool chkTopDisp;
            public bool chkSturtupShortcut;
        }
    }
}
