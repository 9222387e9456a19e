/*
 * Creates the isolated-storage folders the app uses with one CreateDirectory call per path
 * constant and does nothing else. The full set comes from InitStorages, and a separate method adds
 * only the AllSectionDir folder.
 */
using System.Windows;
using CydaLin.Cherry.Service;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Framework.Phone;

namespace CydaLin.Cherry.Phone.Core
{
    public static class InitializerUtils
    {
        /// <summary>
        /// 在首页加载的时候初始化数据库和IS的文件夹
        /// </summary>
        public static void InitStorages()
        {
            // Folders are created in the listed order, so if a constant nests inside an earlier
            // one, its parent is made first; keep that order when adding paths.
            IsolatedStorageFileUtils.CreateDirectory(Constants.RootDir);
            IsolatedStorageFileUtils.CreateDirectory(Constants.SectionsDir);
            IsolatedStorageFileUtils.CreateDirectory(Constants.SectionsDataDir);
            IsolatedStorageFileUtils.CreateDirectory(Constants.SectionsCoversDir);
            IsolatedStorageFileUtils.CreateDirectory(Constants.SectionsSmallCoverDir);
            IsolatedStorageFileUtils.CreateDirectory(Constants.SectionRecommendCoverDir);
            IsolatedStorageFileUtils.CreateDirectory(Constants.StatusesDir);
            IsolatedStorageFileUtils.CreateDirectory(Constants.StatusesDataDir);
            IsolatedStorageFileUtils.CreateDirectory(Constants.StatusesOriginalDir);
            IsolatedStorageFileUtils.CreateDirectory(Constants.StatusesThumbnailDir);
            IsolatedStorageFileUtils.CreateDirectory(Constants.BehaviorsDir);
            IsolatedStorageFileUtils.CreateDirectory(Constants.AccountDir);
            IsolatedStorageFileUtils.CreateDirectory(Constants.CoverPage);
            IsolatedStorageFileUtils.CreateDirectory(Constants.OthersDir);
        }

        /// <summary>
        /// This method is independent of InitStorages, so code that needs both folder sets must
        /// call both.
        /// </summary>
        public static void InitStorages_3_1_0()
        {
            IsolatedStorageFileUtils.CreateDirectory(Constants.AllSectionDir);
        }
    }
}
