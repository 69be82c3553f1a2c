/*
 * Defines the data the launcher keeps and two helpers that work on it. Reference holds a
 * process-wide counter that numbers each entry, the serializable container CAppInfo whose lists
 * are saved and reloaded, a group record, and the file and folder kind codes. AppInfo describes
 * one dropped path and, for folders, a nested list of AppInfo children. ContMenu gives each entry
 * a delete item that passes the entry's list index back to the form. SerialBinder limits which
 * types binary deserialization may create.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using CommonUtil;

namespace AppStart
{
    class Reference
    {
        /// <summary>
        /// シリアル番号
        /// </summary>
        public static int ExeNo;
        /// <summary>
        /// シリアル番号を取得
        /// </summary>
        public static int GetExeNo()
        {
            // Pre-increments and returns the counter, so the first call in a process returns 1 and
            // each later call returns one more; the counter starts again at 0 in every run.
            return ExeNo = ExeNo + 1;
        }

        /// <summary>
        /// 起動アプリ情報を格納するクラス
        /// </summary>
        [Serializable]
        public class CAppInfo
        {
            /// <summary>
            /// Holds AppGroup values; the form only clears and reloads this list.
            /// </summary>
            public System.Collections.ArrayList AppGroupList = new System.Collections.ArrayList();
            /// <summary>
            /// Holds AppInfo objects in the order they were added; a position in this list is the
            /// index that ContMenu and the form's delete path use.
            /// </summary>
            public System.Collections.ArrayList AppInfoList = new System.Collections.ArrayList();
        }
        /// <summary>
        /// グループ情報を格納するクラス
        /// </summary>
        [Serializable]
        public struct AppGroup
        {
            public int GroupID;
            public string Name;
        }
        /// <summary>
        /// ファイル種別
        /// </summary>
        public enum FileKind
        {
            /// <summary>
            /// Stored in AppInfo.FileKind as a plain int.
            /// </summary>
            file = 1,	//ファイル
            dir = 2     //フォルダ
        }
    }
    /// <summary>
    /// 起動アプリ情報を格納するクラス
    /// </summary>
    [Serializable]
    public class AppInfo
    {
        public int GroupID;     //グループID
        public int ExeID;       //exeファイル番号
        public string Path;     //exeのフルパス
        public string EexName;  //拡張子付きexeファイル名
        /// <summary>
        /// Stays null when icon extraction throws, and the menu then shows no image.
        /// </summary>
        public Icon Icon;       //Icon
        public int FileKind;    //ファイル種類
        /// <summary>
        /// サブフォルダ・EXEファイルリスト
        /// </summary>
        public System.Collections.ArrayList subDirList = new System.Collections.ArrayList();
    }
    /// <summary>
    /// コンテキストメニュー
    /// </summary>
    class ContMenu : ContextMenuStrip
    {
        /// <summary>
        /// Index into AppInfoList at the time the menu was built; it is not updated when other
        /// entries are removed.
        /// </summary>
        private int ListNo;
        private frmMain ParentForm;
        /// <summary>
        /// コンテキストメニューの作成
        /// </summary>
        /// <param name="form">親フォーム</param>
        /// <param name="listNo">起動アプリ情報のリスト番号</param>
        public ContMenu(frmMain form, int listNo)
        {
            this.ListNo = listNo;
            this.ParentForm = form;
            this.Items.Add("削除", null, new EventHandler(Dell_Click));
        }
        /// <summary>
        /// 削除メニューの削除処理
        /// </summary>
        private void Dell_Click(object sender, EventArgs e)
        {
            //アイコンの削除処理
            ParentForm.DeleteIco(ListNo);
        }
    }
    /// <summary>
    /// デシリアライズで読み込みを許可する型を制限するバインダー
    /// </summary>
    class SerialBinder : SerializationBinder
    {
        /// <summary>
        /// Every type a saved entry list or settings value can contain must appear here, or loading
        /// it fails.
        /// </summary>
        private static readonly Type[] AllowedTypes = new Type[]
        {
            typeof(Reference.CAppInfo),
            typeof(Reference.AppGroup),
            typeof(AppInfo),
            typeof(frmMain.AppStartSettings),
            typeof(System.Collections.ArrayList),
            typeof(Icon),
            typeof(Size)
        };

        /// <summary>
        /// Compares only the full type name and ignores the assembly name; any name not listed
        /// throws, and the form's readers catch that and keep their current state.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            foreach (Type type in AllowedTypes)
            {
                if (type.FullName == typeName)
                    return type;
            }
            throw new SerializationException("許可されていない型です: " + typeName);
        }
    }
}
