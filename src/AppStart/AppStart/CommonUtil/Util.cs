/*
 * Writes a minimal Windows shortcut to the running executable, byte by byte with a BinaryWriter in
 * the .lnk layout: a fixed header, a LinkInfo block holding a volume description and the target
 * path, the working folder as UTF-16 text, and a closing zero.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace CommonUtil
{
    /// <summary>
    /// 共通処理
    /// </summary>
    public static class Util
    {
        /// <summary>
        /// 実行中のプログラムへのショートカット(.lnk)を作成する
        /// </summary>
        /// <param name="folder">作成先フォルダ</param>
        /// <param name="linkName">ショートカットのファイル名</param>
        public static void MakeShortcut(string folder, string linkName)
        {
            //リンク先(システムの既定のコードページ、NULL終端)
            byte[] basePath = Encoding.Default.GetBytes(Application.ExecutablePath + "\0");
            //作業フォルダ(UTF-16)
            byte[] workDir = Encoding.Unicode.GetBytes(Application.StartupPath);

            // File.Create overwrites any shortcut already there, and the using block closes the
            // file even if a write fails.
            using (BinaryWriter bw = new BinaryWriter(File.Create(folder + "\\" + linkName)))
            {
                //ShellLinkHeader
                bw.Write(0x4C);
                bw.Write(new Guid("00021401-0000-0000-C000-000000000046").ToByteArray());
                bw.Write(0x02 | 0x10 | 0x80);       //HasLinkInfo | HasWorkingDir | IsUnicode
                bw.Write(0x80);                     //FILE_ATTRIBUTE_NORMAL
                // All zero: no timestamps, file size or icon index are recorded.
                bw.Write(new byte[8 * 3 + 4 + 4]);  //作成・アクセス・更新日時、ファイルサイズ、アイコン番号
                bw.Write(1);                        //SW_SHOWNORMAL
                bw.Write(new byte[2 + 2 + 4 + 4]);  //ホットキー、予約
                //LinkInfo
                bw.Write(0x1C + 0x11 + basePath.Length + 1);    //LinkInfoSize
                bw.Write(0x1C);                     //LinkInfoHeaderSize
                bw.Write(1);                        //VolumeIDAndLocalBasePath
                bw.Write(0x1C);                     //VolumeIDOffset
                bw.Write(0x1C + 0x11);              //LocalBasePathOffset
                bw.Write(0);                        //CommonNetworkRelativeLinkOffset
                // Sizes add up as a 0x1C header, a 0x11 volume block, the path, then a one-byte
                // suffix; for C:\a.exe the path takes 9 bytes, giving size 55 and this offset 54.
                bw.Write(0x1C + 0x11 + basePath.Length);        //CommonPathSuffixOffset
                //VolumeID
                bw.Write(0x11);                     //VolumeIDSize
                bw.Write(3);                        //DRIVE_FIXED
                bw.Write(0);                        //DriveSerialNumber
                bw.Write(0x10);                     //VolumeLabelOffset
                bw.Write((byte)0);                  //VolumeLabel
                bw.Write(basePath);                 //LocalBasePath
                bw.Write((byte)0);                  //CommonPathSuffix
                //StringData(作業フォルダ)
                bw.Write((short)(workDir.Length / 2));
                bw.Write(workDir);
                //TerminalBlock
                bw.Write(0);
            }
        }
    }
}
