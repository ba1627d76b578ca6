/*
 * Serializable shape read from GameStatisticUpdated.bin: crystal total, level list, player skills
 * and a Player, with the last two pre-created by the constructor.
 */
using System;
using System.Collections.Generic;
using BloomixQuest.OldDataModel;

[Serializable]
public class GameStatisticModel
{
    public int _totalCollectedCrystals;

    public List<LevelModel> _levels;//LevelStatistic

    public PlayerSkillsModel _playerSkills;//PlayerSkillsStatistic saved inside this model

    public Player player;//player statistic

    public GameStatisticModel()
    {
        _levels = null;

        player = new Player();
        _playerSkills = new PlayerSkillsModel();
    }
}
