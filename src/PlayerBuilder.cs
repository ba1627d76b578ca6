/*
 * Assembles the player's visible model and effects from per-character configuration. Init reads
 * the mission setting's character, suit, transformation and bike types, loads the character's
 * effects and fireball prefabs, and then raises the ready flag. SetCharacter, SetSuit,
 * SetTransformation and SetBike each start a coroutine that waits for that flag. The coroutine
 * then picks PlayerRig parts from a config manager, records the CurrentPlayerState, chooses
 * animator controllers and calls UpdatePlayer, which loads meshes and materials from Resources
 * into six skinned renderers. The fireball prefabs are static, so every PlayerBuilder shares them,
 * and they hold whatever was loaded last.
 */
using System.Collections;
using System.Collections.Generic;
using CytaVan.Core;
using BloomixQuest.App;
using BloomixQuest.Configuration;
using BloomixQuest.Domain.Game.UI;
using BloomixQuest.Scene;
using Draretec.Domain;
using UnityEngine;

/// <summary>
/// Holds the inspector-assigned renderers, animators and effect components that the build
/// coroutines reconfigure at runtime.
/// </summary>
public class PlayerBuilder : MonoBehaviour
{
    /// <summary>
    /// Which body layout the last build coroutine applied. It stays None until one of them runs.
    /// SetAnimatorController's None case uses it to choose between the collect and boss-battle
    /// controllers.
    /// </summary>
    public enum CurrentPlayerState
    {
        None,
        InFlight,
        InSuit,
        OnBike
    }

    /// <summary>
    /// These read-only accessors return the serialized effect components. UpdateEffects reassigns
    /// each one's content whenever the character's effects are reloaded.
    /// </summary>
    public PlayerEffect ESlide { get { return _eSlide; } }

    public PlayerEffect ELanding { get { return _eLanding; } }

    public PlayerEffect EJump { get { return _eJump; } }

    public PlayerEffect ECollide { get { return _eCollide; } }

    public PlayerEffect EFall { get { return _eFall; } }

    public PlayerEffect EShield { get { return _eShield; } }

    public PlayerEffect EMagnet { get { return _eMagnet; } }

    public PlayerEffect EShieldLost { get { return _eShieldLost; } }

    public PlayerEffect ESparklesStay { get { return _eSparklesStay; } }

    public PlayerEffect EStepLeft { get { return _eStepLeft; } }

    public PlayerEffect EStepRight { get { return _eStepRight; } }

    public PlayerEffect ETransformation { get { return _eTransformation; } }

    public PlayerEffect EWingsSparklesStayLeft { get { return _eWingsSparklesStayLeft; } }

    public PlayerEffect EWingsSparklesStayRight { get { return _eWingsSparklesStayRight; } }

    public PlayerEffect ERegalSparklesStay { get { return _eRegalSparklesStay; } }

    public PlayerEffect EPoison { get { return _ePoison; } }

    #region Effects
    /// <summary>
    /// Each of these must be assigned in the inspector, because UpdateEffects calls SetEffects on
    /// every one of them.
    /// </summary>
    [SerializeField]
    private PlayerEffect _eSlide;
    [SerializeField]
    private PlayerEffect _eLanding;
    [SerializeField]
    private PlayerEffect _eJump;
    [SerializeField]
    private PlayerEffect _eCollide;
    [SerializeField]
    private PlayerEffect _eFall;
    [SerializeField]
    private PlayerEffect _eShield;
    [SerializeField]
    private PlayerEffect _eMagnet;
    [SerializeField]
    private PlayerEffect _eShieldLost;
    [SerializeField]
    private PlayerEffect _eSparklesStay;
    [SerializeField]
    private PlayerEffect _eStepLeft;
    [SerializeField]
    private PlayerEffect _eStepRight;
    [SerializeField]
    private PlayerEffect _eTransformation;
    [SerializeField]
    private PlayerEffect _eWingsSparklesStayLeft;
    [SerializeField]
    private PlayerEffect _eWingsSparklesStayRight;
    [SerializeField]
    private PlayerEffect _eRegalSparklesStay;
    [SerializeField]
    private PlayerEffect _ePoison;
    #endregion

    #region Prefabs
    /// <summary>
    /// The fireball prefabs are static. A later UpdatePrefabs call on any PlayerBuilder replaces
    /// them for all readers. They stay null until the first UpdatePrefabs runs.
    /// </summary>
    private static GameObject _pFireballExplosionSmall;
    public static GameObject PFireballExplosionSmall
    {
        get
        {
            return _pFireballExplosionSmall;
        }
    }

    private static GameObject _pFireballExplosionMiddle;
    public static GameObject PFireballExplosionMiddle
    {
        get
        {
            return _pFireballExplosionMiddle;
        }
    }

    private static GameObject _pFireballExplosionLarge;
    public static GameObject PFireballExplosionLarge
    {
        get
        {
            return _pFireballExplosionLarge;
        }
    }

    private static GameObject _pFireballSmall;
    public static GameObject PFireballSmall
    {
        get
        {
            return _pFireballSmall;
        }
    }

    private static GameObject _pFireballMiddle;
    public static GameObject PFireballMiddle
    {
        get
        {
            return _pFireballMiddle;
        }
    }

    private static GameObject _pFireballLarge;
    public static GameObject PFireballLarge
    {
        get
        {
            return _pFireballLarge;
        }
    }
    #endregion

    #region Renderers

    /// <summary>
    /// BuildPart overwrites the mesh and materials of these renderers, and TurnRenderer toggles
    /// them. A part with no rig is left with no mesh and an empty material array.
    /// </summary>
    [SerializeField]
    private SkinnedMeshRenderer _hair;

    [SerializeField]
    private SkinnedMeshRenderer _head;

    [SerializeField]
    private SkinnedMeshRenderer _body;

    [SerializeField]
    private SkinnedMeshRenderer _legs;

    [SerializeField]
    private SkinnedMeshRenderer _wings;

    [SerializeField]
    private SkinnedMeshRenderer _bike;

    #endregion

    /// <summary>
    /// The character animator. It gets the collect, boss-battle or endless controller depending on
    /// level type and bike.
    /// </summary>
    [SerializeField]
    Animator _animator;

    /// <summary>
    /// The bike's animator. Its GameObject is activated only for endless levels or SetBike and is
    /// deactivated for every other level type.
    /// </summary>
    [SerializeField]
    Animator _bikeAnimator;

    public CurrentPlayerState PlayerState
    {
        get { return _playerState; }
    }

    /// <summary>
    /// Collect levels use this controller, and so does the None case while the player is in a suit.
    /// </summary>
    [SerializeField]
    RuntimeAnimatorController _collectController;
    [SerializeField]
    RuntimeAnimatorController _bossbattleController;
    [SerializeField] 
    RuntimeAnimatorController _scooterTypeController;
    /// <summary>
    /// GetEndlessAnimatorController returns this only for BikeType.WindRider. Every other bike gets
    /// the scooter controller.
    /// </summary>
    [SerializeField] 
    RuntimeAnimatorController _windriderTypeController;
    /// <summary>
    /// Optional. EnableShowRoomEffect skips playing it when it is not assigned.
    /// </summary>
    [SerializeField] 
    ParticleSystem _showRoomEffect;

    /// <summary>
    /// Init writes these from the mission setting, and the matching build coroutines overwrite
    /// them.
    /// </summary>
    CharacterType _currentCharacterType;
    SuitType _currentSuitType;
    TransformType _currentTransformationType;
    BikeType _currentBikeType;

    /// <summary>
    /// Rigs chosen by the last build coroutine. A null rig makes BuildPart clear that renderer, so
    /// wings and bike are hidden by setting them to null.
    /// </summary>
    PlayerRig _currentHair;
    PlayerRig _currentHead;
    PlayerRig _currentBody;
    PlayerRig _currentLegs;
    PlayerRig _currentWings;
    PlayerRig _currentBike;

    CurrentPlayerState _playerState;

    /// <summary>
    /// Every build coroutine polls this once per frame and does nothing until Init has finished
    /// loading effects and prefabs.
    /// </summary>
    bool _isReady;

    /// <summary>
    /// Effects and prefabs are loaded before _isReady is set, so waiting coroutines always find
    /// them in place. If either load throws, the flag stays false and queued builds keep waiting.
    /// </summary>
    public void Init()
    {
        _currentCharacterType = MonoSingleton<AppController>.Instance.Model.MissionSetting.Character.Type;
        _currentSuitType = MonoSingleton<AppController>.Instance.Model.MissionSetting.Suit.Type;
        _currentTransformationType = MonoSingleton<AppController>.Instance.Model.MissionSetting.Transformation.Type;
        _currentBikeType = MonoSingleton<AppController>.Instance.Model.MissionSetting.Bike.Type;

        UpdateEffects();
        UpdatePrefabs();

        _isReady = true;
    }

    /// <summary>
    /// Rebuilds the player for the given state using the types stored in the mission setting. None
    /// falls through to default and changes nothing.
    /// </summary>
    public void ApplyMissionSetting(CurrentPlayerState playerState)
    {
        var setting = MonoSingleton<AppController>.Instance.Model.MissionSetting;
        switch (playerState)
        {
            case CurrentPlayerState.InSuit:
                SetSuit(setting.Suit.Type);
                break;
            case CurrentPlayerState.OnBike:
                SetBike(setting.Bike.Type);
                break;
            case CurrentPlayerState.InFlight:
                SetTransformation(setting.Transformation.Type);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Applies all six current rigs to their renderers in a fixed order, then replays the showroom
    /// effect so every rebuild is visibly marked.
    /// </summary>
    public void UpdatePlayer()
    {
        BuildPart(_hair, _currentHair);
        BuildPart(_head, _currentHead);
        BuildPart(_body, _currentBody);
        BuildPart(_legs, _currentLegs);
        BuildPart(_wings, _currentWings);
        BuildPart(_bike, _currentBike);

        EnableShowRoomEffect();
    }

    private void EnableShowRoomEffect()
    {
        if (_showRoomEffect == null)
            return;

        // Passing true also plays the particle systems under this one.
        _showRoomEffect.Play(true);
    }

    /// <summary>
    /// The mesh is assigned before the materials. If loading the materials throws, for instance
    /// because materialsNames is null, the new mesh stays on the renderer with its old materials,
    /// and the exception is only logged.
    /// </summary>
    void BuildPart(SkinnedMeshRenderer renderer, PlayerRig rig)
    {
        if (rig == null)
        {
            renderer.sharedMesh = null;
            // An empty array is assigned rather than null, so the renderer ends up with no
            // material slots.
            renderer.materials = new Material[0];
            return;
        }

        try
        {
            renderer.sharedMesh = GetMeshByName(rig.fbxPath, rig.meshName);
            renderer.materials = GetMaterialsByName(rig.materialsNames.ToArray());
        }
#pragma warning disable 0168
        catch (System.Exception e)
        {
            Debug.LogError(string.Format("Error! Wrong name (literally: path to name) of the mesh or/and materials for {0} part", renderer.gameObject.name + " " + e.ToString()));
        }
#pragma warning restore 0168
    }

    /// <summary>
    /// Loads every mesh stored under fbxPath and returns the first one whose name matches exactly.
    /// If there is no match, it logs and returns null, which leaves the renderer with no mesh and
    /// throws nothing.
    /// </summary>
    private Mesh GetMeshByName(string fbxPath, string meshName)
    {
        Mesh[] tempMeshes = Resources.LoadAll<Mesh>(fbxPath);

        foreach (Mesh mesh in tempMeshes)
        {
            if (mesh.name == meshName)
                return mesh;
        }

        Debug.LogError("Wrong mesh name or fbx path. Returning null");
        return null;
    }

    /// <summary>
    /// Loads each material by its own Resources path. The result always has one entry per name. A
    /// path that Resources cannot find leaves null at that index instead of shortening the array.
    /// </summary>
    private Material[] GetMaterialsByName(string[] materialNames)
    {
        Material[] newMaterials = new Material[materialNames.Length];

        for (int i = 0; i < materialNames.Length; i++)
        {
            newMaterials[i] = Resources.Load<Material>(materialNames[i]);
        }

        return newMaterials;
    }

    /// <summary>
    /// Only toggles visibility. Meshes and materials stay as BuildPart left them, so turning the
    /// renderers back on needs no rebuild.
    /// </summary>
    public void TurnRenderer(bool on)
    {
        _hair.enabled = on;
        _head.enabled = on;
        _body.enabled = on;
        _legs.enabled = on;
        _wings.enabled = on;
        _bike.enabled = on;
    }

    #region BUILD OPERATIONS
    /// <summary>
    /// Looks up each effect by a name formed from the character's name plus a suffix. For a
    /// character named "Ava", the collide effect is the Effects entry named "AvaCollide". Find
    /// returns the first entry with that name. The character comes from the mission setting, not
    /// from _currentCharacterType.
    /// </summary>
    private void UpdateEffects()
    {
        string path = "PlayerAssembly/Effects/";
        CharacterConfig cConfig = MonoSingleton<GameConfiguration>.Instance.CharactersConfigManager.GetCharacterConfiguration(MonoSingleton<AppController>.Instance.Model.MissionSetting.Character.Type);

        _eCollide.SetEffects(path, cConfig.properties.Effects.Find(effect => effect.name == string.Format("{0}Collide", cConfig.characterName)).path);
        _eFall.SetEffects(path, cConfig.properties.Effects.Find(effect => effect.name == string.Format("{0}Fall", cConfig.characterName)).path);
        _eLanding.SetEffects(path, cConfig.properties.Effects.Find(effect => effect.name == string.Format("{0}Landing", cConfig.characterName)).path);
        _eTransformation.SetEffects(path, cConfig.properties.Effects.Find(effect => effect.name == string.Format("{0}Transformation", cConfig.characterName)).path);
        _eShield.SetEffects(path, cConfig.properties.Effects.Find(effect => effect.name == string.Format("{0}Shield", cConfig.characterName)).path);
        _eMagnet.SetEffects(path, cConfig.properties.Effects.Find(effect => effect.name == string.Format("{0}Magnet", cConfig.characterName)).path);
        _eShieldLost.SetEffects(path, cConfig.properties.Effects.Find(effect => effect.name == string.Format("{0}ShieldLost", cConfig.characterName)).path);
        _eSlide.SetEffects(path, cConfig.properties.Effects.Find(effect => effect.name == string.Format("{0}Slide", cConfig.characterName)).path);
        _eSparklesStay.SetEffects(path, cConfig.properties.Effects.Find(effect => effect.name == string.Format("{0}SparklesStay", cConfig.characterName)).path);
        _eStepLeft.SetEffects(path, cConfig.properties.Effects.Find(effect => effect.name == string.Format("{0}StepLeft", cConfig.characterName)).path);
        _eStepRight.SetEffects(path, cConfig.properties.Effects.Find(effect => effect.name == string.Format("{0}StepRight", cConfig.characterName)).path);
        // The two wing-sparkle effects are the only ones given extra arguments, a zero vector and
        // a 180-degree turn about the up axis.
        _eWingsSparklesStayLeft.SetEffects(path, cConfig.properties.Effects.Find(effect => effect.name == string.Format("{0}WingsSparklesStayLeft", cConfig.characterName)).path,
                                                 Vector3.zero, Vector3.up * 180);
        _eWingsSparklesStayRight.SetEffects(path, cConfig.properties.Effects.Find(effect => effect.name == string.Format("{0}WingsSparklesStayRight", cConfig.characterName)).path,
                                                 Vector3.zero, Vector3.up * 180);
        _eRegalSparklesStay.SetEffects(path, cConfig.properties.Effects.Find(effect => effect.name == string.Format("{0}RegalSparklesStay", cConfig.characterName)).path);
        _ePoison.SetEffects(path, cConfig.properties.Effects.Find(effect => effect.name == string.Format("{0}Poison", cConfig.characterName)).path);
    }

    /// <summary>
    /// Uses the same Effects list as UpdateEffects but resolves entries under the Prefabs folder.
    /// The final path is the folder followed by the entry's path. Resources.Load gives null for a
    /// path it cannot find, and that null is stored in the static field.
    /// </summary>
    private void UpdatePrefabs()
    {
        string path = "PlayerAssembly/Prefabs/";
        CharacterConfig cConfig = MonoSingleton<GameConfiguration>.Instance.CharactersConfigManager.GetCharacterConfiguration(MonoSingleton<AppController>.Instance.Model.MissionSetting.Character.Type);

        _pFireballSmall = Resources.Load<GameObject>(string.Format("{0}{1}", path, cConfig.properties.Effects.Find(effect => effect.name == string.Format("{0}FireBallSmall", cConfig.characterName)).path));
        _pFireballMiddle = Resources.Load<GameObject>(string.Format("{0}{1}", path, cConfig.properties.Effects.Find(effect => effect.name == string.Format("{0}FireBallMiddle", cConfig.characterName)).path));
        _pFireballLarge = Resources.Load<GameObject>(string.Format("{0}{1}", path, cConfig.properties.Effects.Find(effect => effect.name == string.Format("{0}FireBallLarge", cConfig.characterName)).path));
        _pFireballExplosionSmall = Resources.Load<GameObject>(string.Format("{0}{1}", path, cConfig.properties.Effects.Find(effect => effect.name == string.Format("{0}FireBallExplosionSmall", cConfig.characterName)).path));
        _pFireballExplosionMiddle = Resources.Load<GameObject>(string.Format("{0}{1}", path, cConfig.properties.Effects.Find(effect => effect.name == string.Format("{0}FireBallExplosionMiddle", cConfig.characterName)).path));
        _pFireballExplosionLarge = Resources.Load<GameObject>(string.Format("{0}{1}", path, cConfig.properties.Effects.Find(effect => effect.name == string.Format("{0}FireBallExplosionLarge", cConfig.characterName)).path));
    }

    /// <summary>
    /// StartCoroutine runs the coroutine immediately until its first yield. If Init has already
    /// run, the whole rebuild finishes before UpdateEffects is called. Effects and prefabs are
    /// reloaded for the mission setting's character, not for the character argument. The wing
    /// sparkles are started because this layout includes wings.
    /// </summary>
    public void SetCharacter(
        CharacterType character, TransformType transform = TransformType.Serenix)
    {
        StartCoroutine(ESetCharacter(character, transform));

        UpdateEffects();
        UpdatePrefabs();

        EWingsSparklesStayLeft.Play();
        EWingsSparklesStayRight.Play();
    }

    /// <summary>
    /// Builds the flight layout, with wings and no bike, from the transform config for this
    /// character. The level type stays None on the main, map and endless-equip scenes. On other
    /// scenes it comes from the current game level, and that decides the animator controller.
    /// </summary>
    private IEnumerator ESetCharacter(CharacterType character, TransformType transform)
    {
        while (!_isReady)
            yield return new WaitForEndOfFrame();

        _currentCharacterType = character;

        TransformConfig config = MonoSingleton<GameConfiguration>.Instance.TransformsConfigManager.GetTransformConfiguration(transform, _currentCharacterType);

        _currentHair = config.properties.Hair;
        _currentHead = config.properties.Head;
        _currentBody = config.properties.Body;
        _currentLegs = config.properties.Legs;
        _currentWings = config.properties.Wings;
        _currentBike = null;

        _playerState = CurrentPlayerState.InFlight;

        var sceneController = Object.FindObjectOfType<BloomixQuestSceneController>();
        var type = LevelType.None;
        if (sceneController.GetType() != typeof(MainSceneController) && sceneController.GetType() != typeof(MapSceneController)
            && sceneController.GetType() != typeof(EndlessEquipSceneController))
        {
            type = MonoSingleton<AppController>.Instance.GetCurrentGameLevel().Type;
        }

        SetAnimatorController(type);

        UpdatePlayer();
    }

    /// <summary>
    /// Stops the wing sparkles because the suit layout has no wings. The overload that takes a
    /// level type leaves the sparkles as they are.
    /// </summary>
    public void SetSuit(SuitType suit)
    {
        StartCoroutine(ESetSuit(suit));

        EWingsSparklesStayLeft.Stop();
        EWingsSparklesStayRight.Stop();
    }

    /// <summary>
    /// The caller supplies the level type, so the coroutine skips the scene-controller lookup.
    /// </summary>
    public void SetSuit(SuitType suit, LevelType type)
    {
        StartCoroutine(ESetSuit(suit, type));
    }

    /// <summary>
    /// The suit layout sets wings and bike to null, so BuildPart clears both renderers. The level
    /// type is resolved from the scene controller in the same way as in ESetCharacter.
    /// </summary>
    private IEnumerator ESetSuit(SuitType suit)
    {
        while (!_isReady)
            yield return new WaitForEndOfFrame();

        SuitConfig config = MonoSingleton<GameConfiguration>.Instance.SuitsConfigManager.GetSuitConfiguration(suit, MonoSingleton<AppController>.Instance.Model.MissionSetting.Character.Type);

        _currentSuitType = suit;
        _currentHair = config.properties.Hair;
        _currentHead = config.properties.Head;
        _currentBody = config.properties.Body;
        _currentLegs = config.properties.Legs;
        _currentWings = null;
        _currentBike = null;

        _playerState = CurrentPlayerState.InSuit;

        var sceneController = Object.FindObjectOfType<BloomixQuestSceneController>();
        var type = LevelType.None;
        if (sceneController.GetType() != typeof(MainSceneController) && sceneController.GetType() != typeof(MapSceneController)
            && sceneController.GetType() != typeof(EndlessEquipSceneController))
        {
            type = MonoSingleton<AppController>.Instance.GetCurrentGameLevel().Type;
        }

        SetAnimatorController(type);

        UpdatePlayer();
    }

    /// <summary>
    /// Same as the other ESetSuit, except the given level type decides the animator controller
    /// directly.
    /// </summary>
    private IEnumerator ESetSuit(SuitType suit, LevelType type)
    {
        while (!_isReady)
            yield return new WaitForEndOfFrame();

        SuitConfig config = MonoSingleton<GameConfiguration>.Instance.SuitsConfigManager.GetSuitConfiguration(suit, MonoSingleton<AppController>.Instance.Model.MissionSetting.Character.Type);

        _currentSuitType = suit;
        _currentHair = config.properties.Hair;
        _currentHead = config.properties.Head;
        _currentBody = config.properties.Body;
        _currentLegs = config.properties.Legs;
        _currentWings = null;
        _currentBike = null;

        _playerState = CurrentPlayerState.InSuit;

        SetAnimatorController(type);

        UpdatePlayer();
    }

    /// <summary>
    /// Starts the wing sparkles because the flight layout includes wings. The overload that takes a
    /// level type does not start them.
    /// </summary>
    public void SetTransformation(TransformType transformation)
    {
        Debug.Log("PlayerBuilder::SetTransformation " + transformation);
        StartCoroutine(ESetTransformation(transformation));

        EWingsSparklesStayLeft.Play();
        EWingsSparklesStayRight.Play();
    }

    public void SetTransformation(TransformType transformation, LevelType type)
    {
        StartCoroutine(ESetTransformation(transformation, type));
    }

    /// <summary>
    /// Builds the flight layout from the transform config for the mission setting's character,
    /// including wings and no bike. The level type comes from the scene controller as in
    /// ESetCharacter.
    /// </summary>
    private IEnumerator ESetTransformation(TransformType transformation)
    {
        while (!_isReady)
            yield return new WaitForEndOfFrame();

        Debug.Log("PlayerBuilder::ESetTransformation " + transformation);

        TransformConfig config = MonoSingleton<GameConfiguration>.Instance.TransformsConfigManager.GetTransformConfiguration(transformation, MonoSingleton<AppController>.Instance.Model.MissionSetting.Character.Type);

        _currentTransformationType = transformation;
        _currentHair = config.properties.Hair;
        _currentHead = config.properties.Head;
        _currentBody = config.properties.Body;
        _currentLegs = config.properties.Legs;
        _currentWings = config.properties.Wings;
        _currentBike = null;

        _playerState = CurrentPlayerState.InFlight;

        var sceneController = Object.FindObjectOfType<BloomixQuestSceneController>();
        var type = LevelType.None;
        if (sceneController.GetType() != typeof(MainSceneController) && sceneController.GetType() != typeof(MapSceneController)
            && sceneController.GetType() != typeof(EndlessEquipSceneController))
        {
            type = MonoSingleton<AppController>.Instance.GetCurrentGameLevel().Type;
        }

        SetAnimatorController(type);

        UpdatePlayer();
    }

    /// <summary>
    /// Same as the other ESetTransformation, except the given level type is used without a scene
    /// lookup.
    /// </summary>
    private IEnumerator ESetTransformation(TransformType transformation, LevelType type)
    {
        while (!_isReady)
            yield return new WaitForEndOfFrame();

        TransformConfig config = MonoSingleton<GameConfiguration>.Instance.TransformsConfigManager.GetTransformConfiguration(transformation, MonoSingleton<AppController>.Instance.Model.MissionSetting.Character.Type);

        _currentTransformationType = transformation;
        _currentHair = config.properties.Hair;
        _currentHead = config.properties.Head;
        _currentBody = config.properties.Body;
        _currentLegs = config.properties.Legs;
        _currentWings = config.properties.Wings;
        _currentBike = null;

        _playerState = CurrentPlayerState.InFlight;

        SetAnimatorController(type);

        UpdatePlayer();
    }

    /// <summary>
    /// Stops the wing sparkles because the bike layout has no wings.
    /// </summary>
    public void SetBike(BikeType bike)
    {
        StartCoroutine(ESetTBike(bike));

        EWingsSparklesStayLeft.Stop();
        EWingsSparklesStayRight.Stop();
    }

    /// <summary>
    /// Dresses the player in the mission-setting suit if that suit's config allows a bike.
    /// Otherwise it falls back to the MainDress suit, keeps the suit's body parts, drops the wings
    /// and adds the bike rig. It sets both animators directly from the bike type instead of going
    /// through SetAnimatorController.
    /// </summary>
    private IEnumerator ESetTBike(BikeType bike)
    {
        while (!_isReady)
            yield return new WaitForEndOfFrame();

        BikeConfig config = MonoSingleton<GameConfiguration>.Instance.BikesConfigManager.GetBikeConfiguration(bike, MonoSingleton<AppController>.Instance.Model.MissionSetting.Character.Type);
        SuitConfig suit = MonoSingleton<GameConfiguration>.Instance.SuitsConfigManager.GetSuitConfiguration(MonoSingleton<AppController>.Instance.Model.MissionSetting.Suit.Type, MonoSingleton<AppController>.Instance.Model.MissionSetting.Character.Type);

        if (!suit.properties.CompatibleWithBike)
            suit = MonoSingleton<GameConfiguration>.Instance.SuitsConfigManager.GetSuitConfiguration(SuitType.MainDress, MonoSingleton<AppController>.Instance.Model.MissionSetting.Character.Type);

        _currentBikeType = bike;
        _currentHair = suit.properties.Hair;
        _currentHead = suit.properties.Head;
        _currentBody = suit.properties.Body;
        _currentLegs = suit.properties.Legs;
        _currentWings = null;
        _currentBike = config.properties.Bike;

        _playerState = CurrentPlayerState.OnBike;

        var sceneController = Object.FindObjectOfType<BloomixQuestSceneController>();
        _bikeAnimator.gameObject.SetActive(true);
        _animator.runtimeAnimatorController = GetEndlessAnimatorController(bike);
        _bikeAnimator.runtimeAnimatorController = GetEndlessAnimatorController(bike);

        UpdatePlayer();
    }

    /// <summary>
    /// Picks controllers by level type. Pursuit and BossBattle share the boss-battle controller.
    /// Endless chooses by the mission setting's bike, not _currentBikeType. A value not listed in
    /// the switch leaves both animators as they were.
    /// </summary>
    public void SetAnimatorController(LevelType type)
    {
        switch (type)
        {
            case LevelType.Collect:
                _animator.runtimeAnimatorController = _collectController;
                _bikeAnimator.gameObject.SetActive(false);
                break;
            case LevelType.Pursuit:
                _animator.runtimeAnimatorController = _bossbattleController;
                _bikeAnimator.gameObject.SetActive(false);
                break;
            case LevelType.Endless:
                _bikeAnimator.gameObject.SetActive(true);
                _animator.runtimeAnimatorController = GetEndlessAnimatorController(MonoSingleton<AppController>.Instance.Model.MissionSetting.Bike.Type);
                _bikeAnimator.runtimeAnimatorController = GetEndlessAnimatorController(MonoSingleton<AppController>.Instance.Model.MissionSetting.Bike.Type);
                break;
            case LevelType.BossBattle:
                _animator.runtimeAnimatorController = _bossbattleController;
                _bikeAnimator.gameObject.SetActive(false);
                break;
            case LevelType.None:
                // Example: after ESetTransformation on the map scene, the level type is None and
                // the state is InFlight, so the boss-battle controller is used. In a suit, the
                // collect controller is used.
                _animator.runtimeAnimatorController = _playerState == CurrentPlayerState.InSuit ? _collectController : _bossbattleController;
                _bikeAnimator.gameObject.SetActive(false);
                break;
        }

    }

    private RuntimeAnimatorController GetEndlessAnimatorController(BikeType bike)
    {
        return bike == BikeType.WindRider ? _windriderTypeController : _scooterTypeController;
    }
    #endregion

    /// <summary>
    /// Returns the instance created by GameObjectUtils.Instantiate from the prefab under the given
    /// parent. This class keeps no reference to it.
    /// </summary>
    public GameObject SetBonus(GameObject prefab, Transform parent)
    {
        return GameObjectUtils.Instantiate(prefab, parent);
    }
}
