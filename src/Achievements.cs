/// <summary>
/// Holds one achievement whose progress is read from PlayerInfo by id when it is built, with a
/// fixed threshold, gold reward and hidden flag; its name and description are looked up by id in
/// localized string arrays.
/// </summary>
public class Achievements
{
    public Achievements(int pId, int pThresholdValue, int pGoldReward, bool pIsHidden)
    {
        currentValue = PlayerInfo.Instance.getAchievementValue(pId);
        thresholdValue = pThresholdValue;
        goldReward = pGoldReward;
        isHidden = pIsHidden;
        id = pId;
    }

    public int currentValue { get; set; }
    public int thresholdValue { get; private set; }
    public int goldReward { get; private set; }
    public bool isHidden { get; private set; }

    public string getName()
    {
        return LanguageManager.Instance.getStringArray("achievements_names", id);
    }

    public string getDescription()
    {
        return LanguageManager.Instance.getStringArray("achievements_descritpion", id);
    }

    public bool isAchieved()
    {
        // Reaching the threshold exactly counts, so a value of 10 against a threshold of 10 is
        // achieved.
        return currentValue >= thresholdValue; 
    }

    public int getId()
    {
        return id;
    }

    private int id;
}
