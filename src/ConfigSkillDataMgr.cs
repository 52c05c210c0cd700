/// <summary>
/// Finds a job's skill row for a level by scanning the whole config table, which is fetched from
/// ConfigManager on the first call and then kept in a static array.
/// </summary>
public static class ConfigSkillDataMgr
{
    private static ConfigSkillData[] _skillDatas;

    /// <summary>
    /// The job's skill row with the highest level not above level.
    /// </summary>
    public static ConfigSkillData GetByJob_Lv(int job, int level)
    {
        if (_skillDatas == null)
        {
            _skillDatas = Singleton<ConfigManager>.Instance.GetAllConfig<ConfigSkillData>();
        }
        ConfigSkillData skill = null;
        for (int i = 0; i < _skillDatas.Length; i++)
        {
            ConfigSkillData data = _skillDatas[i];
            // Keeps the best match so far: for a job with rows at levels 1, 5 and 9, level 7
            // yields the level-5 row, and a level below every row yields null.
            if (data.job == job && data.level <= level && (skill == null || data.level > skill.level))
            {
                skill = data;
            }
        }
        return skill;
    }
}
