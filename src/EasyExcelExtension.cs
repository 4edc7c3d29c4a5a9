/*
 * Creates one shared EEDataManager and loads it on the first EffDataMgr access, then returns that
 * same instance on later accesses.
 */
using EasyExcel;
using UnityEngine;

public static class EasyExcelExtension
{
    static EEDataManager mEffDataMgr;
    public static EEDataManager EffDataMgr
    {
        get
        {
            if (mEffDataMgr == null)
            {
                mEffDataMgr = new EEDataManager(null);
                mEffDataMgr.Load();
            }

            return mEffDataMgr;
        }
    }

}
