using System.Collections.Generic;
using EasyExcelGenerated;

/// <summary>
/// 零花钱档位配置: the ShareRedSchdule table rows.
/// </summary>
public static class ShareConfigInfoMgr
{
    /// <summary>
    /// Every tier, in table order.
    /// </summary>
    public static List<ShareRedSchdule> GetInfoList()
    {
        return ConfigMgr.Instance.GetCongigLsit<ShareRedSchdule>();
    }

    /// <summary>
    /// The tier with this QuotaId, or null.
    /// </summary>
    public static ShareRedSchdule GetInfo(int quotaId)
    {
        return ConfigMgr.Instance.mConfigData.Get<ShareRedSchdule>(quotaId);
    }
}
