using System;
using System.Collections;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Services;
using Microsoft.Win32;

namespace oracleSrv
{
    /// <summary>
    /// Service1 的摘要说明
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class Service1 : System.Web.Services.WebService
    {
        /// <summary>
        /// 获取oracle_home目录列表
        /// </summary>
        /// <returns></returns>
        private ArrayList GetOracleHome()
        {
            // Collects oracle_home paths from the registry; the root key's value comes first, then
            // each subkey's value in the order the subkeys are returned, so callers that stop at
            // the first match prefer the default home.
            ArrayList oracle_home_list = new ArrayList();

            RegistryKey hk = Registry.LocalMachine;

            //获取指定节点下所有子键名
            RegistryKey oracle_key = hk.OpenSubKey(@"software\oracle");
            // If the Oracle key is missing, the list comes back empty, and both web methods then
            // return their fallback value.
            if (oracle_key == null)
            {
                hk.Close();
                return oracle_home_list;
            }

            var oracleHome = oracle_key.GetValue(@"oracle_home");
            if (oracleHome != null)//默认路径
            {
                oracle_home_list.Add(oracleHome.ToString());
            }
            var childKeyNames = oracle_key.GetSubKeyNames();//获取所有子节点名
            RegistryKey childKey = null;
            foreach (var childkeyname in childKeyNames)//遍例所有子节点
            {
                // Only one child key is open at a time: the previous one is closed before the next
                // is opened, and the last one is closed after the loop.
                if (childKey != null)
                {
                    childKey.Close();//关闭上一个子节点
                }
                childKey = hk.OpenSubKey(@"software\oracle\" + childkeyname);//打开子节点
                oracleHome = childKey.GetValue(@"oracle_home");//取key值
                if (oracleHome != null)
                {
                    // ArrayList.Contains compares by Equals, so a path string that is already
                    // listed is skipped and each home appears once.
                    if (!oracle_home_list.Contains(oracleHome))//list中不存在
                    {
                        oracle_home_list.Add(childKey.GetValue(@"oracle_home").ToString());//添加值到list
                    }
                }
            }
            if (childKey != null)
            {
                childKey.Close();
            }
            hk.Close();
            oracle_key.Close();
            return oracle_home_list;
        }


        [WebMethod]
        public string GetTnsnames()
        {
            // Returned unchanged when no home has a tnsnames.ora file, including when the registry
            // has no Oracle key.
            string strFileContent = "NO CONTENT";

            ArrayList oracle_home_list = null;

            string strPath = string.Empty;

            oracle_home_list = GetOracleHome();

            // Each home is checked for network\admin\tnsnames.ora, and the first file that exists
            // is read whole, so only one file is ever returned.
            foreach (var item in oracle_home_list)
            {
                strPath = item.ToString();
                strPath += @"\network\admin\tnsnames.ora";
                if (File.Exists(strPath))
                {
                    strFileContent = File.ReadAllText(strPath);
                    break;
                }
            }
            return strFileContent;
        }

        [WebMethod]
        public string GetFileTime()
        {
            ArrayList oracle_home_list = null;

            string strPath = string.Empty;

            // Stays empty when no tnsnames.ora is found, which sets this result apart from a real
            // timestamp.
            string strTime = string.Empty;

            oracle_home_list = GetOracleHome();

            // The same search as GetTnsnames is used, so the timestamp belongs to the file that
            // GetTnsnames would return.
            foreach (var item in oracle_home_list)
            {
                strPath = item.ToString();
                strPath += @"\network\admin\tnsnames.ora";
                if (File.Exists(strPath))
                {
                    var lastWriteTime = File.GetLastWriteTime(strPath);
                    // Local last-write time in year-month-day, 24-hour form, with no time zone.
                    strTime = lastWriteTime.ToString("yyyy-MM-dd HH:mm:ss");
                    break;
                }
            }
            return strTime;
        }
    }
}
