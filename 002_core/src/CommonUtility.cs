/*
 * Static helpers shared across the game. They release unused assets and memory, dump an object's
 * public properties as text through reflection, scale byte counts, walk directories, report
 * network reachability, and find or configure parts of a model's Transform hierarchy. The
 * recursive helpers (GetInfoPropertys, GetFileList, FindRunEffect, SetLayer) pass the same
 * accumulator or root down through their own calls. None of them keeps state between calls.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Reflection;

public class CommonUtility
{
    /// <summary>
    /// Resources.UnloadUnusedAssets only starts an asynchronous unload, and its operation is not
    /// awaited here, so GC.Collect runs while the unload may still be in progress.
    /// </summary>
    public static void ReleaseMem()
    {
        Debug.LogWarning("ReleaseMem");
        // 在切换场景前执行，就不需要先执行铺面遮罩，也不会有卡着的感觉        
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    /// <summary>
    /// 返回对象的注释或属性结果
    /// </summary>
    public static string GetInfoPropertys(object objInfo , StringBuilder strB = null)
    {
        // Encrypted payloads are never reflected over: a fixed marker string is returned at once
        // and the caller's builder is left untouched. When this is reached through the property
        // recursion, that return value is ignored, so the entry prints as empty brackets.
        if (objInfo is c2g.C_EncryptedData.data)
        {
            return "make_C1099_EncryptedData";
        }

        try
        {
            // Every recursive level appends into one shared builder and returns its whole text, so
            // only the outermost return value matters.
            if (strB == null)
            {
                strB = new StringBuilder();
            }
            // A null object appends nothing, so a null reference-type property prints as
            // "(Type)Name:[]".
            if (objInfo == null)
            {
                return strB.ToString();
            }

            System.Type objType = objInfo.GetType();

            // For generic types and arrays, collections print their size and then each element. A generic
            // that is not an ICollection prints "NULL".
            if (objType.IsGenericType || objType.IsArray)
            {
                ICollection enArray = objInfo as ICollection;
                if (enArray != null)
                {
                    // Elements are appended back to back with no separator; e.g. an int[] {1,2}
                    // gives "size:2[1][2]".
                    strB.AppendFormat("size:{0}", enArray.Count);
                    foreach (var subObj in enArray)
                    {
                        GetInfoPropertys(subObj, strB);
                    }
                }
                else
                {
                    strB.Append("NULL");
                }
                return strB.ToString();
            }


            strB.AppendFormat("[");
            // Value types and strings print their ToString text inside brackets and are not
            // reflected any further.
            if (objType.IsValueType || objInfo is string)
            {
                strB.Append(objInfo.ToString() + "]");
                return strB.ToString();
            }

            // Only public properties are read; fields are never printed.
            PropertyInfo[] propertys = objType.GetProperties();
            foreach (var prop in propertys)
            {
                string paramName = prop.Name;
                string paramTypeName = prop.PropertyType.Name;
                object paramValue = prop.GetValue(objInfo, null);
                // The name test matches String and any other type whose name begins with "String",
                // such as StringBuilder, and prints it flat as "name: value".
                if (prop.PropertyType.IsValueType || prop.PropertyType.Name.StartsWith("String"))
                {
                    string paramStr = paramValue == null ? "NULL" : paramValue.ToString();
                    strB.AppendFormat("{0}: {1}, ", paramName, paramStr);
                }
                else
                {
                    strB.AppendFormat("({0}){1}:[", paramTypeName, paramName);                    
                    GetInfoPropertys(paramValue, strB);
                    strB.Append("]");
                }
            }
            // Each reflected object ends with "], " plus a line break, so nested objects break
            // lines in the middle of their parent's entry.
            strB.AppendLine("], ");
            return strB.ToString();
        }
        catch (System.Exception ex)
        {
            // Any reflection failure logs only the message and returns an empty string, even
            // though the builder already holds partial text.
            Debug.LogError(ex.Message);
            return string.Empty;
        }
    }

    /// <summary>
    /// Scales the count to bytes, KB, MB or GB and rounds to a whole number, with no unit suffix.
    /// For example, 3000 gives 3000/1024 = 2.93, shown as "3", and 5242880 gives "5".
    /// </summary>
    public static string CountSize(long Size)
    {
        string m_strSize = "";
        long FactSize = 0;
        FactSize = Size;
        if (FactSize < 1024.00)
            m_strSize = FactSize.ToString("F0");
        else if (FactSize >= 1024.00 && FactSize < 1048576)
            m_strSize = (FactSize / 1024.00).ToString("F0");
        else if (FactSize >= 1048576 && FactSize < 1073741824)
            m_strSize = (FactSize / 1024.00 / 1024.00).ToString("F0");
        else if (FactSize >= 1073741824)
            m_strSize = (FactSize / 1024.00 / 1024.00 / 1024.00).ToString("F0");
        return m_strSize;
    }

    /// <summary>
    /// for test recurisive getFileList
    /// </summary>
    public static List<string> GetFileList(string strDir, string strFilePattern, bool bIsRecursive)
    {
        // Directory names collected along the way are thrown away; only file paths are returned.
        List<string> arrDirs = new List<string>();
        List<string> arrFiles = new List<string>();
        GetFileList(strDir, strFilePattern, arrDirs, arrFiles, bIsRecursive);
        return arrFiles;
    }

    /// <summary>
    /// get the directory names and filenames from a specified directory
    /// if isRecursive is set to true , will recursively get the files and dirs under subDirs
    /// </summary>
    public static void GetFileList(string strDir, string strFilePattern, List<string> arrDirs, List<string> arrFiles, bool bIsRecursive)
    {
        // A null or empty directory returns without adding anything.
        if (string.IsNullOrEmpty(strDir))
        {
            return;
        }
        try
        {
            // GetFiles runs before anything is added, so a directory that cannot be read adds
            // nothing, and the empty catch hides the failure. Because each subdirectory call
            // catches its own failure, its siblings are still walked.
            string[] arrCurFiles = Directory.GetFiles(strDir, strFilePattern);
            string[] arrCurDirs = Directory.GetDirectories(strDir);

            foreach (string strFileName in arrCurFiles)
            {
                arrFiles.Add(strFileName);
            }

            foreach (string strCurDir in arrCurDirs)
            {
                arrDirs.Add(strCurDir);
            }

            // Depth-first: all of this directory's own files come first, then each subdirectory's
            // whole subtree in order.
            if (bIsRecursive && arrCurDirs.Length > 0)
            {
                foreach (string subDir in arrCurDirs)
                {
                    GetFileList(subDir, strFilePattern, arrDirs, arrFiles, bIsRecursive);
                }
            }
        }
        catch { }
    }

    /// <summary>
    /// 获取网络状态
    /// </summary>
    public static string GetNetTypeName()
    {
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            return "Local";
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            return "Carrier";
        }
        else
        {
            return "None";
        }
    }

    /// <summary>
    /// 网络是否正常连接
    /// </summary>
    public static bool IsWellNetwork()
    {
        // Carrier data counts as not well connected; only local area network reachability returns
        // true.
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 获取model下的骨骼
    /// </summary>
    public static Transform  GetBone(GameObject model, string modelName) {


        // Tries four root bone names under the child named modelName, in this order, and keeps the
        // first match.
        Transform ret = model.transform.Find(modelName + "/Bip01");
        if (ret == null) {
            ret = model.transform.Find(modelName + "/Bip001");
        }
        if (ret == null)
        {
             ret = model.transform.Find(modelName + "/Bip002");
        }
        if (ret == null)
        {
            ret = model.transform.Find(modelName + "/Bone001");
        }
        if (ret == null) {
            // With no match the error is logged and null is returned, so callers must check the
            // result.
            Debug.LogError("找不到骨骼:" + modelName);
        }
        return ret;
    }
    /// <summary>
    /// 获取runEffect，隐藏并返回
    /// </summary>
    public static Transform GetRunEffect(GameObject model)
    {
        Transform ret = FindRunEffect(model.transform);
        if (ret != null)
        {
            // The RunEffect is hidden but still returned, so callers can reactivate it later.
            ret.gameObject.SetActive(false);
        }
        return ret;
    }

    /// <summary>
    /// 递归查找RunEffect
    /// </summary>
    public static Transform FindRunEffect(Transform t)
    {
        // Each child's own direct child named RunEffect is checked before descending into that
        // child, so earlier siblings' subtrees win.
        for (int i = 0, j = t.childCount; i < j; ++i)
        {
            Transform t2 = t.GetChild(i).FindChild("RunEffect");
            if(t2 != null)
            {
                return t2;
            }
            t2 = FindRunEffect(t.GetChild(i));
            if(t2 != null)
            {
                return t2;
            }
        }
        return null;

    }

    public static void SetLayer(GameObject go, int layer)
    {
        // The layer is applied to go and every descendant, active or not.
        go.layer = layer;
        Transform t = go.transform;
        for (int i = 0, imax = t.childCount; i < imax; ++i)
        {
            Transform child = t.GetChild(i);
            SetLayer(child.gameObject, layer);
        }
    }
}
