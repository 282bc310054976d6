/*
 * Strips a folder of localized files down to the one language chosen by Index, using a two-letter
 * code that sits just before the last eight characters of each file name. For Master it deletes
 * every file carrying a listed code. Otherwise it deletes the other languages, drops neutral files
 * that have a localized twin, deletes files marked _1 and renames _1_code files to plain code
 * files. Index must point into lanuage before Filter is called, since every branch reads
 * lanuage[index].
 */
using System.Collections.Generic;

using System.IO;
using UnityEngine;
[ExecuteInEditMode]
public class FilesFilter : PluginSingleton<FilesFilter>
{
    private string rootPath;
    //语言列表
    public List<string> lanuage = new List<string>() { "Master", "EN", "JP", "KR", "EA", "KO", "HK", "RU", "AB", "TR" };
    //---------------public方法-----------
    //传入根路径
    public string RootPath
    {
        get { return rootPath; }
        set { rootPath = value; }
    }
    //语言列表排序下标
    private int index;
    public int Index
    {
        get { return index; }
        set { index = value; }
    }
    //需要保存的语言
    private string nation;
    public string Nation
    {
        get { return nation; }
        set { nation = value; }
    }
    //增加语言
    public void AddNation(string _nation)
    {
        if (!lanuage.Contains(_nation))
        {
            lanuage.Add(_nation);
        }
    }
    //删除语言
    public void DeleteNation(string _nation)
    {
        // The first entry (Master by default) cannot be removed; removing any other entry shifts
        // later ones down, so a stored Index then names a different language.
        if (lanuage.IndexOf(_nation) == 0)
        {
            Debug.Log(string.Format("{0}是默认设置，您无法删除！",_nation));
            return;
        }

        if (lanuage.Contains(_nation))
        {
            lanuage.Remove(_nation);
        }
    }
    //过滤方法
    public void Filter(string _filePath)
    {
        //找没有_"语言1"的文件，并记录文件名
        //查找有_"语言1"的文件去除后缀查看是否重复，重复删除
        //查找有_"语言2"的文件、有_"语言3"的文件等直接删除
        //查找有_1文件去除后缀
        //查找有_1_"语言1"的文件改为没有_1的文件名 

        //Master
        if (lanuage[index] == "Master")
        {
            DirectoryInfo Master_DirectoryInfo = new DirectoryInfo(_filePath);
            FileInfo[] Master_FileInfos = Master_DirectoryInfo.GetFiles();
            foreach (FileInfo Master_FileInfo in Master_FileInfos)
            {
                if (Master_FileInfo.Name.Length < 10) continue;
                // Example: 'shop_KR.bundle1' has length 15, so Substring(5, 2) reads 'KR'; names
                // shorter than ten characters are skipped.
                string Master_extensionInfo = Master_FileInfo.Name.Substring(Master_FileInfo.Name.Length - 10, 2);
                if (lanuage.Contains(Master_extensionInfo))
                {
                    Master_FileInfo.Delete();
                }
            }
        }
        else
        {
            //删除其他语言文件
            DirectoryInfo Non_Master_DirectoryInfo = new DirectoryInfo(_filePath);
            FileInfo[] Non_Master_FileInfos = Non_Master_DirectoryInfo.GetFiles();
            foreach (FileInfo Non_Master_FileInfo in Non_Master_FileInfos)
            {
                if (Non_Master_FileInfo.Name.Length < 10) continue;
                string Non_Master_extensionInfo = Non_Master_FileInfo.Name.Substring(Non_Master_FileInfo.Name.Length - 10, 2);
                if (lanuage.Contains(Non_Master_extensionInfo) && lanuage.IndexOf(Non_Master_extensionInfo) != index)
                {
                    Non_Master_FileInfo.Delete();
                }
            }

            //有目标包的文件
            List<string> targetContainRemainNames = new List<string>();

            // The folder is listed again so files deleted above are not revisited.
            DirectoryInfo Remain_DirectoryInfo = new DirectoryInfo(_filePath);
            FileInfo[] Remain_FileInfos = Remain_DirectoryInfo.GetFiles();
            foreach (FileInfo remainFile in Remain_FileInfos)
            {
                if (remainFile.Name.Length < 10) continue;
                string extensionInfo = remainFile.Name.Substring(remainFile.Name.Length - 10, 2);
                if (lanuage[index] == extensionInfo)
                {
                    // Removing '_KR' gives the neutral name: 'shop_KR.bundle1' records
                    // 'shop.bundle1', which the next loop deletes while the localized file stays.
                    // Replace removes every occurrence of the marker, not only the suffix.
                    targetContainRemainNames.Add(remainFile.Name.Replace("_" + extensionInfo, string.Empty));
                }
            }
            //判重，重复删除
            foreach (FileInfo nextFile in Remain_FileInfos)
            {
                if (targetContainRemainNames.Contains(nextFile.Name))
                {
                    nextFile.Delete();
                }
            }

            //删除带_1的文件
            DirectoryInfo Remain_end1_DirectoryInfo = new DirectoryInfo(_filePath);
            FileInfo[] Remain_end1_FileInfos = Remain_end1_DirectoryInfo.GetFiles();
            foreach (FileInfo targetRemove in Remain_end1_FileInfos)
            {
                if (targetRemove.Name.Length < 10) continue;
                string extensionInfo = targetRemove.Name.Substring(targetRemove.Name.Length - 10, 2);
                // 'shop_1.bundle1' reads '_1' at this slot and is deleted; 'shop_1_KR.bundle1'
                // reads 'KR' here instead and is left for the rename below.
                if (extensionInfo == "_1")
                {
                    targetRemove.Delete();
                }
            }

            // This pass reuses the listing taken before the _1 deletions; those deleted files
            // carry '_1' rather than '_1_code' at this slot, so they never match.
            foreach (FileInfo targetRemove in Remain_end1_FileInfos)
            {
                if (targetRemove.Name.Length < 13) continue;
                string extensionInfo1 = targetRemove.Name.Substring(targetRemove.Name.Length - 13, 5);
                if (extensionInfo1 == "_1_" + lanuage[index])
                {
                    // Example with KR selected: 'shop_1_KR.bundle1' (length 17) reads '_1_KR' at
                    // index 4, and removing the two characters there renames it to
                    // 'shop_KR.bundle1'.
                    targetRemove.MoveTo(Path.Combine(targetRemove.DirectoryName, targetRemove.Name.Remove(targetRemove.Name.Length - 13, 2)));
                }
            }

        } 
    }

}
