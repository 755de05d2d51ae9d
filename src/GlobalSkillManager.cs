using UnityEngine;

/// <summary>
/// Holds every skill of the game; the player's learned skills point into activeSkillData by ID.
/// </summary>
public class GlobalSkillManager : MonoBehaviour
{
    static GlobalSkillManager instance;
    public static GlobalSkillManager Instance
    {
        get
        {
            return instance;
        }
    }

    public Sprite nullIcon;

    public ActiveSkill[] activeSkillData;
    public PassiveSkil[] passiveSkillData;

    void Awake()
    {
        if (instance != null && instance != this)
            Destroy(instance);
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }
}
