/*
 * Serializable shape read from GameStatistic.txt: crystal total, four purchase and selection
 * flags, a level list and player skills, with the skills object pre-created.
 */
using System;
using System.Collections.Generic;
using BloomixQuest.OldDataModel;

[Serializable]
public class OldGameStatisticModel
{
    public int _totalCollectedCrystals;
    public bool IsBloomixBought;
    public bool IsBloomixEnabled;
    public bool IsSuitBought;
    public bool IsSuitEnabled;

    public List<LevelModel> _levels;//LevelStatistic

    public PlayerSkillsModel _playerSkills;//PlayerSkillsStatistic saved inside this model

    public OldGameStatisticModel()
    {
        _levels = null;

        _playerSkills = new PlayerSkillsModel();
    }
}
