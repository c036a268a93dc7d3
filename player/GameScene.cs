using System.Collections.Generic;
using garlavio;
using UnityEngine;
using UnityEngine.UI;
using static Player.Build;

namespace Player
{
    /// <summary>
    /// Scene "game": camera, Canvas with the splash, screens and dialogs, the settings assets and the
    /// prefabs, built in code as the engine would load them.
    /// </summary>
    public static class GameScene
    {
        public static void Load()
        {
            Engine.RegisterResource("GARLAVIO/Builder", ScriptableObject.CreateInstance<Builder>().Set("_debug", true));
            Engine.BuildingAssets = true;
            var world = BuildWorld();
            BuildCharacters();
            BuildEnemies();
            var effect2 = Obj("EffSpecialAttack2");
            effect2.AddComponent<RectTransform>();
            Engine.BuildingAssets = false;

            Engine.RegisterResource("GARLAVIO/AppSetting", ScriptableObject.CreateInstance<AppSetting>().Set("CoolDown", 5f).Set("delayAttackTime", 1f));
            Engine.RegisterResource("GARLAVIO/WaveSetting", Waves());
            var pooling = ScriptableObject.CreateInstance<PoolingMasterSetting>();
            pooling.PrefabProfiles.Add(new PrefabProfile { name = "HitEffect", Prefab = hitEffect, PoolSize = 5, PreloadQty = 3 });
            Engine.RegisterResource("GARLAVIO/PoolingMasterSetting", pooling);

            Engine.BeginScene();
            var camera = Obj("Main Camera", null, 0, 0);
            camera.transform.position = new Vector3(0, 0, -10);
            camera.AddComponent<Camera>().orthographicSize = 6.12f;
            camera.AddComponent<CameraFollow>();
            camera.AddComponent<CameraZoom>();

            var canvas = Ui("Canvas", null, true);
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<CanvasScaler>().referenceResolution = new Vector2(720, 1280);
            canvas.AddComponent<SceneManager>();
            var splash = Ui("Splash", canvas.transform, true);
            splash.AddComponent<Image>().color = Color.black;
            splash.AddComponent<SimpleSplash>();

            var home = Ui("HomeScreen", canvas.transform, true).AddComponent<HomeScreen>();
            Text("Title", home.transform, "Home");
            Button("StartBtn", home.transform, home.OnClickedPlay);

            var game = Ui("GameScreen", canvas.transform, true).AddComponent<GameUIScreen>();
            game.PlayBtn = Button("PlayBtn", game.transform, game.OnClickedPlay).gameObject;
            game.HUD = Ui("HUD", game.transform, true);
            game.HUD.SetActive(false);
            var hud = game.HUD.transform;
            game.LeftAttackBtn = Button("LeftAttackBtn", hud, game.OnClickedLeftAttack);
            game.RightAttackBtn = Button("RightAttackBtn", hud, game.OnClickedRightAttack);
            var special = Button("SpecialAttackBtn", hud, game.OnClickedSpecialAttack);
            game.SpecialAttack = special.GetComponent<Image>();
            game.EffSpecialAttack1 = Ui("EffSpecialAttack1", special.transform);
            game.EffSpecialAttack1.AddComponent<Image>();
            game.EffSpecialAttack2 = effect2;
            Button("PauseBtn", hud, game.OnClickedPauseBtn);
            Button("SwitchBtn", hud, game.OnClickedSwitchCharacter);
            game.Score = Text("Score", hud, "000");
            game.PlayerHealth = Ui("PlayerHealth", hud).AddComponent<Slider>();

            var gameOver = Ui("GameOverDialog", canvas.transform, true).AddComponent<GameOverDialog>();
            gameOver.Set("score", Text("Score", gameOver.transform, "0"));
            gameOver.Set("highScore", Text("HighScore", gameOver.transform, "0"));
            Button("HomeBtn", gameOver.transform, gameOver.OnClickHome);
            Button("ReplayBtn", gameOver.transform, gameOver.OnClickReplay);

            var surrender = Ui("SurrenderDialog", canvas.transform, true).AddComponent<SurrenderDialog>();
            Button("ContinueBtn", surrender.transform, surrender.OnClickContinue);
            Button("SurrenderBtn", surrender.transform, surrender.OnClickSurrender);

            Obj(SceneManager.TestWorldContainer);

            var scenes = ScriptableObject.CreateInstance<SceneSetting>();
            scenes.Screens = new List<GameScreen>
            {
                new GameScreen { Name = UiIdentifiers.ScreenIds.HomeScreen, UIPrefab = home.gameObject },
                new GameScreen { Name = UiIdentifiers.ScreenIds.GameScreen, UIPrefab = game.gameObject, WorldPrefab = world },
            };
            scenes.Dialogs = new List<GameDialog>
            {
                new GameDialog { Name = UiIdentifiers.ScreenIds.GameOverDialog, Prefab = gameOver.gameObject },
                new GameDialog { Name = UiIdentifiers.ScreenIds.SurrenderDialog, Prefab = surrender.gameObject },
            };
            scenes.FirstScreenIndex = 0;
            Engine.RegisterResource("GARLAVIO/SceneSetting", scenes);
            Engine.EndScene();
        }

        static GameObject hitEffect;

        static GameObject Effect<T>(string name, System.Action<T> setup = null) where T : MonoBehaviour
        {
            var go = Obj(name);
            var c = go.AddComponent<T>();
            setup?.Invoke(c);
            return go;
        }

        static GameObject BuildWorld()
        {
            var world = Obj("GameScreenWorld");
            var manager = world.AddComponent<GameManager>();
            manager.CharacterTransform = Obj("CharacterTransform", world.transform).transform;
            var waves = Obj("WavesManager", world.transform).AddComponent<WavesManager>();
            waves.Set("leftSpawnPoint", Obj("LeftSpawnPoint", waves.transform, -8).transform);
            waves.Set("rightSpawnPoint", Obj("RightSpawnPoint", waves.transform, 8).transform);
            waves.Set("enemyContainer", Obj("EnemyContainer", waves.transform).transform);
            return world;
        }

        static void BuildCharacters()
        {
            var garenGo = Obj("Garen");
            var garen = garenGo.AddComponent<GarenCharacter>();
            garen.HP = 3; garen.Range = 3; garen.Damage = 1;
            garen.Idle1Animation = "idle1"; garen.Idle2Animation = "idle2";
            garen.Attack1Animation = "attack1"; garen.Attack2Animation = "attack2"; garen.SkillAnimation = "skill";
            garen.SkillEff = Effect<DespawnTimer>("SkillEffect", d => d.delayForDespawn = 1);
            Skeleton(garenGo, new[] { "default", "skins2", "skins3" }, null,
                "idle1:1", "idle2:1", "attack1:0.4:right attack@0.15", "attack2:0.4:left attack@0.15", "skill:1:skill@0.5");

            var poppyGo = Obj("Poppy");
            var poppy = poppyGo.AddComponent<PoppyController>();
            poppy.HP = 4; poppy.Range = 3; poppy.Damage = 1;
            poppy.Idle1Animation = "idle1"; poppy.Idle2Animation = "idle2";
            poppy.Attack1Animation = "attack1"; poppy.Attack2Animation = "attack2";
            poppy.skillUpAnimation = "skill_up"; poppy.skillDownAnimation = "skill_down";
            poppy.thunderEffect = Effect<DespawnTimer>("Thunder", d => d.delayForDespawn = 0.5f);
            Skeleton(poppyGo, new[] { "default", "skin1", "skin2", "skin3" }, null,
                "idle1:1", "idle2:1", "attack1:0.4:left attack@0.15", "attack2:0.4:right attack@0.15", "skill_up:0.5", "skill_down:0.5");

            var characters = ScriptableObject.CreateInstance<CharacterSetting>();
            characters.Character = new[]
            {
                new CharacterConfig { Id = "Garen", CharacterPrefab = garenGo, unlockCharacter = true },
                new CharacterConfig { Id = "Poppy", CharacterPrefab = poppyGo, unlockCharacter = true },
            };
            Engine.RegisterResource("GARLAVIO/CharacterSetting", characters);
        }

        static T Enemy<T>(string name, int hp, float destination, params string[] animations) where T : EnemyController
        {
            var go = Obj(name);
            var enemy = go.AddComponent<T>();
            enemy.hPDefaul = hp; enemy.hp = hp; enemy.damage = 1;
            enemy.destinationDefault = destination; enemy.destination = destination;
            enemy.moveTime = 2; enemy.HitEff = hitEffect;
            enemy.moveAnimation = "walk"; enemy.attackAnimation = "attack"; enemy.dieAnimation = "die";
            if (typeof(T) != typeof(BossController)) Hitbox(go);
            enemy.skeletonAnimation = Skeleton(go, new[] { "default" }, "walk", animations);
            return enemy;
        }

        static void BuildEnemies()
        {
            hitEffect = Effect<SelfDestruct>("HitEffect");
            var parts = new[] { "TonguePart1", "TonguePart2", "FlyingPart1", "FlyingPart2" };
            var partPrefabs = System.Array.ConvertAll(parts, n => Effect<DieAnimation>(n));

            var tongue = Enemy<TongueController>("Tongue", 1, 1.5f, "walk:1", "attack:1:attack@0.5", "die:0.5");
            tongue.animDie1 = partPrefabs[0]; tongue.animDie2 = partPrefabs[1];

            var flying = Enemy<FlyingController>("Flying", 1, 1.5f, "walk:0.5", "attack:0.6:attack@0.3", "die:0.5");
            flying.animDie1 = partPrefabs[2]; flying.animDie2 = partPrefabs[3];

            var mommy = Enemy<MommyController>("Mommy", 1, 1.5f, "walk:1", "run:0.5", "fall:0.6", "stand_up:0.6",
                "attack:1:attack@0.5", "attack2:1:attack@0.5", "die:1");
            mommy.fallAnimation = "fall"; mommy.standUpAnimation = "stand_up";
            mommy.moveAnimation2 = "run"; mommy.attackAnimation2 = "attack2";
            mommy.HeadPrefab = Effect<DieAnimation>("MommyHead");

            var revival = Enemy<RevivalController>("Revival", 2, 1.5f, "walk:1", "attack:1:attack@0.5", "die:0.8", "born:0.6");
            revival.bornAnimation = "born";
            revival.normalSpeed = 1; revival.fastSpeed = 1.5f; revival.veryFastSpeed = 2;

            var shadow = Enemy<ShadowController>("Shadow", 1, -8, "walk:1");

            var boss = Enemy<BossController>("Boss", 5, 0, "start:1", "start1:1:rung@0.5", "start2:0.5", "idle:1", "walk:1");
            boss.startAnimation = "start"; boss.start1Animation = "start1"; boss.start2Animation = "start2"; boss.idleAnimation = "idle";
            boss.leftHand = Hand("BossHandLeft", -1);
            boss.rightHand = Hand("BossHandRight", 1);
            boss.HandExplosion = Effect<SelfDestruct>("Explosion", s => s.selfdestruct_in = 1);

            var enemies = ScriptableObject.CreateInstance<EnemySetting>();
            enemies.EnemyPrefabs = new[] { tongue.gameObject, flying.gameObject, mommy.gameObject, revival.gameObject, shadow.gameObject, boss.gameObject };
            Engine.RegisterResource("GARLAVIO/EnemySetting", enemies);
        }

        static GameObject Hand(string name, float side)
        {
            var go = Obj(name);
            var hand = go.AddComponent<BossHandController>();
            hand.speed = 0.5f; hand.startPos = 4.7f * side; hand.destination = 1.5f * side;
            hand.posCanAttack = 3.5f * side; hand.posCantAttack = 6 * side;
            Hitbox(go);
            return go;
        }

        static SpawnPoint Spawn(Enemy type, int number, SpawnDelayType delay, DirectionType side, SpeedType speed) =>
            new SpawnPoint { enemyType = type, enemyNumber = number, spawnDelay = delay, spawnDelayFixed = 1.5f,
                spawnDelayRandomX = 1, spawnDelayRandomY = 2, directionType = side, speedType = speed };

        /// <summary>Every enemy kind, every delay, side and speed option.</summary>
        static WaveSetting Waves()
        {
            var waves = ScriptableObject.CreateInstance<WaveSetting>();
            waves.Waves = new List<Wave>
            {
                new Wave { RestTime = 1, SpawnPoints = { Spawn(global::Enemy.Tongue, 2, SpawnDelayType.FIXED, DirectionType.LEFT, SpeedType.Speed1),
                                                         Spawn(global::Enemy.Flying, 1, SpawnDelayType.FIXED, DirectionType.Right, SpeedType.Speed2) } },
                new Wave { RestTime = 1, SpawnPoints = { Spawn(global::Enemy.Mommy, 1, SpawnDelayType.Random, DirectionType.Random, SpeedType.Speed3),
                                                         Spawn(global::Enemy.Revival, 1, SpawnDelayType.FIXED, DirectionType.Right, SpeedType.Speed1) } },
                new Wave { RestTime = 1, SpawnPoints = { Spawn(global::Enemy.Shadow, 1, SpawnDelayType.FIXED, DirectionType.LEFT, SpeedType.Speed1),
                                                         Spawn(global::Enemy.Tongue, 1, SpawnDelayType.Random, DirectionType.Right, SpeedType.Speed2) } },
                new Wave { RestTime = 2, SpawnPoints = { Spawn(global::Enemy.Boss, 1, SpawnDelayType.FIXED, DirectionType.LEFT, SpeedType.Speed1) } },
            };
            return waves;
        }
    }
}
