using UnityEngine;

public enum RatingStatus
{
    /// <summary>
    /// Only the first value is explicit; the rest follow as 1, 2 and 3.
    /// </summary>
    NEED_TO_RATE = 0,  // 需要评分
    HAS_RATED,  // 已评分
	NEVER_REMIND_ME,  // 从不提示
	NEED_TO_RATE_UPDATE  // 更新评分
}
