/*
 * Serializable pair of int-keyed status maps, one permanent and one temporary.
 */
using System.Collections.Generic;
using System;
namespace LORVETRO
{
    [Serializable]
    public class ResourceStatus
    {
        /// <summary>
        /// 永久状态
        /// </summary>
        public Dictionary<int, EResourceStatus> statusPermanentDic = new Dictionary<int, EResourceStatus>();

        /// <summary>
        /// 临时状态
        /// </summary>
        public Dictionary<int, EResourceStatus> statusTemporaryDic = new Dictionary<int, EResourceStatus>();

        /// <summary>
        /// 得到状态字典
        /// </summary>
        public Dictionary<int, EResourceStatus> GetStatusDic(bool isTemp)
        {
            // Returns the field itself, not a copy, so callers edit the stored map; true selects
            // the temporary one.
            if (isTemp)
            {
                return statusTemporaryDic;
            }
            else
            {
                return statusPermanentDic;
            }
        }
    }
}
