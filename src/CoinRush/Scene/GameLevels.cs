/*
 * The start, continued: the level data in its plainest form. Two level lists (funnels A and B) of
 * generators with weighted packages, the common segments (new start, continue start, "Revive",
 * the end with its finish sequence), track segments with floors and obstacles, the colour schemes,
 * the skins and the rate-us levels. Art is blank placeholders: named meshes, materials, sprites.
 * The track runs along +z; floors are 8 wide with their top at the segment's StartPos height.
 */
using System.Collections.Generic;
using CoinRush.Components;
using CoinRush.Data;
using CoinRush.Enums;
using CoinRush.Skins;
using HyperCasual.Core.Data;
using HyperCasual.RateUs;
using UnityEngine;

namespace CoinRush.Scene
{
    public static partial class GameScene
    {
        /// <summary>
        /// These are the assets BuildLevels hands out. Load gives FunnelA and FunnelB to
        /// LevelOptimizationConfig, and BuildGame wires the rest into the managers, the coin and
        /// the skins state.
        /// </summary>
        class Levels
        {
            public LevelListData FunnelA, FunnelB;
            public CommonSegmentData Common;
            public ColorSchemeMap Schemes;
            public LevelSegmentListData TestPackage;
            public SkinsData Skins;
            public RateUsData RateUs;
        }

        /// <summary>
        /// One mesh object is shared by every solid box that Box builds.
        /// </summary>
        static readonly Mesh Cube = new Mesh { name = "Cube" };

        /// <summary>
        /// Segment prefabs are built first, because the segment lists, the test package and the
        /// funnels all refer to them.
        /// </summary>
        static Levels BuildLevels()
        {
            var plain = Track("Plain", 20);
            var blocks = Track("Blocks", 20);
            // The floor spans x -4..4. The first block covers -3.5..-0.5, leaving gaps at -4..-3.5
            // and -0.5..1. The second block covers 1..4 at z 15, so the way past it is on the
            // left.
            Box(blocks, "Block", "Enemy", new Vector3(-2, 0.5f, 8), new Vector3(3, 1, 1));
            Box(blocks, "Block", "Enemy", new Vector3(2.5f, 0.5f, 15), new Vector3(3, 1, 1));
            var mover = Track("Mover", 20);
            MovingBlock(mover);
            var enemies = Track("EnemyCoins", 30);
            EnemyCoins(enemies);
            var rolling = Track("Rolling", 25);
            // Its centre at y 0.75 with a height of 1.5 puts its bottom at y 0, on the floor's
            // top. The 180° turn faces it along -z, toward the coin, as Enemy does for the enemy
            // coins.
            var ball = Box(rolling, "RollingShape", "Enemy", new Vector3(1.5f, 0.75f, 20), new Vector3(1.5f, 1.5f, 1.5f));
            ball.transform.rotation = Quaternion.Euler(0, 180, 0);
            ball.AddComponent<Rigidbody>().mass = 10;
            ball.AddComponent<RollingShape>().ActivationDistance = 20;
            var ramp = Ramp();

            // The intro list is the only one taken in order: plain, then blocks.
            var intro = Segments("IntroList", ShuffleType.inOrderList, plain, blocks);
            var easy = Segments("EasyList", ShuffleType.shuffled, blocks, mover, plain);
            var hard = Segments("HardList", ShuffleType.shuffled, enemies, rolling, ramp);
            // Each generator's package weights add up to 100. SegmentCount is a base plus a
            // Range(0, extra), so FunnelA's second generator has a base of 3 with Range(0, 2),
            // while its first has a base of 2 and a range of zero.
            var levels = new Levels
            {
                FunnelA = LevelList("LevelListA",
                    Generator(1, 2, 0, Package(100, intro)),
                    Generator(100, 3, 2, Package(60, easy), Package(40, hard))),
                FunnelB = LevelList("LevelListB",
                    Generator(2, 2, 0, Package(100, easy)),
                    Generator(100, 4, 0, Package(30, easy), Package(70, hard))),
                TestPackage = Package(100, Segments("TestList", ShuffleType.Linear, plain, blocks, mover, enemies, rolling, ramp)),
                Common = Asset<CommonSegmentData>("CommonSegments"),
                Schemes = Asset<ColorSchemeMap>("ColorSchemeMap"),
                Skins = Asset<SkinsData>("Skins"),
                RateUs = Asset<RateUsData>("RateUs")
            };
            // A y of 0.5 is half the coin's 1-unit collider height (BuildCoin), so the coin rests
            // on a floor top at y 0. A z of -1 lies on the start segment's floor, which begins at
            // z -3.
            levels.Common.CoinStartPosition = new Vector3(0, 0.5f, -1);
            // With a length of 10 and back -3, Track's floor is 13 long and centred at z 3.5, so
            // it spans z -3..10 and reaches behind StartPos to where the coin starts.
            levels.Common.StartNewRun = Track("Segment", 10, -3);
            var handle = Child("Handle", levels.Common.StartNewRun).AddComponent<Animator>();
            handle.enabled = false;
            // The start segment gets its "Handle" child's Animator, which is created disabled.
            levels.Common.StartNewRun.AddComponent<LevelNewStartSegment>().HandleAnimator = handle;
            levels.Common.StartContinueRun = Track("Segment", 10, -3);
            levels.Common.Revive = Track("Revive", 20, -3);
            levels.Common.End = End();

            var day = Scheme("Day", new Color(0.5f, 0.8f, 1), Color.white);
            var dusk = Scheme("Dusk", new Color(1, 0.6f, 0.4f), new Color(0.9f, 0.8f, 0.7f));
            var night = Scheme("Night", new Color(0.1f, 0.1f, 0.3f), Color.gray);
            // The template list and the available list hold the same three schemes but are
            // separate List objects, so changing one list leaves the other as built.
            levels.Schemes.AvailableSchemesTemplate = new List<ColorSchemeData> { day, dusk, night };
            levels.Schemes.AvailableSchemes = new List<ColorSchemeData> { day, dusk, night };
            levels.Schemes.LevelForcedSchemes = new List<ColorSchemeData> { day, dusk };
            levels.Schemes.AdditionalSchemesTemplate = new List<ColorSchemeData>
            {
                Scheme("Neon", Color.magenta, Color.cyan),
                Scheme("Forest", Color.green, new Color(0.4f, 0.3f, 0.2f)),
                Scheme("Ocean", new Color(0, 0.4f, 0.7f), new Color(1, 0.5f, 0.3f)),
                Scheme("Desert", new Color(0.9f, 0.8f, 0.5f), new Color(0.6f, 0.3f, 0.1f)),
                Scheme("Candy", new Color(1, 0.7f, 0.8f), new Color(0.5f, 0.2f, 0.6f))
            };

            // ConditionData.DidComplete tests GamePrefs.GetHighestCompletedLevel() >= level, with
            // level as an index. Silver's level 1 therefore matches its text "Complete level 2",
            // and Ruby's level 4 matches "Complete level 5".
            levels.Skins.skins = new List<SkinConfig>
            {
                Skin("NorsaNoMint", "2019 NorsaNo Mint", true, 0, "", Color.yellow, false),
                Skin("Silver", "Silver", false, 1, "Complete level 2", Color.gray, true),
                Skin("Ruby", "Ruby", false, 4, "Complete level 5", Color.red, true)
            };
            levels.RateUs.SatisfactionLevels = new List<int> { 2, 5 };
            return levels;
        }

        // A segment with StartPos at its origin, EndPos at z = length and a floor from z = back.
        static GameObject Track(string name, float length, float back = 0, bool floor = true)
        {
            // The segment's own object holds the Segment component. StartPos and EndPos are
            // children, so they move with each copy.
            var entity = Prefab(name);
            var segment = entity.AddComponent<Segment>();
            segment.StartPos = Child("StartPos", entity).transform;
            segment.EndPos = Child("EndPos", entity, new Vector3(0, 0, length)).transform;
            if (floor)
            {
                // The floor is centred at y -0.5 with height 1, so its top is y 0. For example,
                // Track("Plain", 20) gives a centre z of 10 and a depth of 20, covering z 0..20.
                Box(entity, "Floor", "Floor", new Vector3(0, -0.5f, (length + back) / 2), new Vector3(8, 1, length - back));
            }
            return entity;
        }

        /// <summary>
        /// Each solid box gets the shared Cube mesh and a new white material named after the box.
        /// Triggers get only a trigger collider, so they are invisible.
        /// </summary>
        static GameObject Box(GameObject parent, string name, string tag, Vector3 center, Vector3 size, bool trigger = false)
        {
            var box = Child(name, parent, center);
            box.tag = tag;
            box.transform.localScale = size;
            box.AddComponent<BoxCollider>().isTrigger = trigger;
            if (!trigger)
            {
                box.AddComponent<MeshFilter>().mesh = Cube;
                box.AddComponent<MeshRenderer>().material = Mat(name, Color.white);
            }
            return box;
        }

        static void MovingBlock(GameObject segment)
        {
            // The block is centred at z 12 on the 20-long track. The curve rises from 0 at the
            // start to 1 at its midpoint and falls back to 0 at the end of each 3-second
            // MoveDuration.
            var block = Box(segment, "MovingBlock", "Enemy", new Vector3(0, 0.5f, 12), new Vector3(2, 1, 1));
            var mover = block.AddComponent<Mover>();
            mover.MoveStartPos = new Vector3(-3, 0, 0);
            mover.MoveEndPos = new Vector3(3, 0, 0);
            mover.Curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
            mover.Repeat = true;
            mover.MoveDuration = 3;
            mover.ActivationDistance = 15;
        }

        static void EnemyCoins(GameObject segment)
        {
            // The leader sits at z 20, and the follower 3 units further along +z at the same x.
            var leader = Enemy(segment, "EnemyLeader", new Vector3(2, 0.5f, 20), global::EnemyCoin.MovementType.Pursue);
            leader.AddComponent<Leader>();
            // The follower is a plain Box with no Rigidbody or EnemyCoin. Only its Follower, which
            // is tied to the leader's Leader with Speed 4, and its trigger reporter are added.
            var follower = Box(segment, "EnemyFollower", "Enemy", new Vector3(2, 0.5f, 23), new Vector3(0.3f, 1, 1));
            follower.AddComponent<Follower>().Leader = leader.GetComponent<Leader>();
            follower.GetComponent<Follower>().Speed = 4;
            follower.AddComponent<ColliderTriggerReporter3D>();
            Enemy(segment, "EnemySlalom", new Vector3(-2, 0.5f, 26), global::EnemyCoin.MovementType.Slalom);
        }

        /// <summary>
        /// Enemy coins use the same 0.3×1×1 box as the player's coin collider in BuildCoin.
        /// </summary>
        static GameObject Enemy(GameObject segment, string name, Vector3 position, global::EnemyCoin.MovementType movement)
        {
            var entity = Box(segment, name, "Enemy", position, new Vector3(0.3f, 1, 1));
            // The 180° turn faces the enemy along -z, toward the oncoming coin.
            entity.transform.rotation = Quaternion.Euler(0, 180, 0);
            var body = entity.AddComponent<Rigidbody>();
            body.drag = 10;
            // As heavy as the player's coin (GameScene.BuildCoin).
            body.mass = 10;
            var enemy = entity.AddComponent<global::EnemyCoin>();
            enemy.movementType = movement;
            enemy.PushForce = 4;
            enemy.ActivationDistance = 25;
            // The "Graphic" child is empty and sits at the entity's origin.
            enemy.Graphic = Child("Graphic", entity).transform;
            entity.AddComponent<ColliderTriggerReporter3D>();
            return entity;
        }

        // An accelerator speeds the coin up to the edge, where leaving the ramp trigger is the jump;
        // it lands on the "Ramp" floor one unit lower, and the track goes on from there.
        static GameObject Ramp()
        {
            // Ramp builds its own layout instead of using Track, because its EndPos is one unit
            // below StartPos.
            var entity = Prefab("Ramp");
            var segment = entity.AddComponent<Segment>();
            segment.StartPos = Child("StartPos", entity).transform;
            segment.EndPos = Child("EndPos", entity, new Vector3(0, -1, 22)).transform;
            // The floor covers z 0..10. The Accelerator trigger covers z 2..6, and the
            // RampAccelerator trigger covers z 8..10, at the floor's end.
            Box(entity, "Floor", "Floor", new Vector3(0, -0.5f, 5), new Vector3(8, 1, 10));
            Box(entity, "Accelerator", "Accelerator", new Vector3(0, 1, 4), new Vector3(8, 3, 4), true)
                .AddComponent<Accelerator>().ForwardSpeed = 16;
            Box(entity, "RampAccelerator", "RampAccelerator", new Vector3(0, 1, 9), new Vector3(8, 3, 2), true);
            // The landing's top is at y -1 and it covers z 13..22. That leaves a gap at z 10..13,
            // and EndPos at (0, -1, 22) is its far edge.
            Box(entity, "Landing", "Ramp", new Vector3(0, -1.5f, 17.5f), new Vector3(8, 1, 9));
            return entity;
        }

        // The finish line, the final jump, a gap, the landing, the camera, register and
        // speed-restore triggers, the wall that holds the coin, then End, where the next level's
        // start segment joins.
        static GameObject End()
        {
            // Floor is false because End lays its own floors with a gap. The start floor covers z
            // 0..14, FinalJump covers 14..20, nothing covers 20..28, and Landing covers 28..60.
            var entity = Track("End", 60, 0, false);
            Box(entity, "Floor", "Floor", new Vector3(0, -0.5f, 7), new Vector3(8, 1, 14));
            var end = entity.AddComponent<LevelEndSegment>();
            var finishLine = Box(entity, "FinishLine", "Untagged", new Vector3(0, 1, 8), new Vector3(8, 4, 0.5f), true)
                .AddComponent<FinishLine>();
            var confetti = Child("Confetti", entity, new Vector3(0, 3, 8));
            // The confetti starts inactive. Its only link is FinishLine's ActivateOnTouch list.
            confetti.SetActive(false);
            finishLine.ActivateOnTouch = new List<GameObject> { confetti };
            end.FinalJump = Box(entity, "FinalJump", "Floor", new Vector3(0, -0.5f, 17), new Vector3(8, 1, 6))
                .AddComponent<FinalJump>();
            end.LandingTarget = Child("LandingTarget", entity, new Vector3(0, 0.5f, 30)).transform;
            Box(entity, "Landing", "Floor", new Vector3(0, -0.5f, 44), new Vector3(8, 1, 32));
            end.CameraEnterTrigger = Trigger(entity, "CameraEnterTrigger", 18);
            end.CameraTunnelTrigger = Trigger(entity, "CameraTunnelTrigger", 33);
            end.RegisterTrigger = Trigger(entity, "RegisterTrigger", 40);
            // The wall is solid, covers z 52..53 and stands 3 tall above y -0.5, between
            // RegisterTrigger (z 40) and SpeedRestoreTrigger (z 55).
            end.Wall = Box(entity, "Wall", "Untagged", new Vector3(0, 1, 52.5f), new Vector3(8, 3, 1));
            end.SpeedRestoreTrigger = Trigger(entity, "SpeedRestoreTrigger", 55);
            end.EndTunnel = Box(entity, "EndTunnel", "Untagged", new Vector3(0, 1, 57), new Vector3(8, 3, 1), true)
                .AddComponent<EndTunnelTrigger>();
            // End shares the Segment's EndPos at z 60 instead of a separate marker.
            end.End = entity.GetComponent<Segment>().EndPos;
            return entity;
        }

        /// <summary>
        /// Each trigger spans the full 8-wide floor and y -0.5..2.5, so a coin on the track passes
        /// through it at its z.
        /// </summary>
        static PlayerTrigger Trigger(GameObject segment, string name, float z)
        {
            return Box(segment, name, "Untagged", new Vector3(0, 1, z), new Vector3(8, 3, 1), true)
                .AddComponent<PlayerTrigger>();
        }

        static SegmentListData Segments(string name, ShuffleType shuffle, params GameObject[] segments)
        {
            var list = Asset<SegmentListData>(name);
            list.Shuffle = shuffle;
            // The params array is copied into a new list.
            list.Segments = new List<GameObject>(segments);
            return list;
        }

        static LevelSegmentListData Package(int weight, SegmentListData target)
        {
            return new LevelSegmentListData { Weight = weight, Target = target };
        }

        static LevelGeneratorData Generator(int levelRange, int segments, int extra, params LevelSegmentListData[] packages)
        {
            return new LevelGeneratorData
            {
                LevelRange = levelRange,
                SegmentCount = new RandomInt { Base = segments, Range = new Range(0, extra) },
                Packages = new List<LevelSegmentListData>(packages)
            };
        }

        static LevelListData LevelList(string name, params LevelGeneratorData[] generators)
        {
            // Generators keep the order given, so the first one listed is the list's first entry.
            var list = Asset<LevelListData>(name);
            list.Levels = new List<LevelGeneratorData>(generators);
            return list;
        }

        static ColorSchemeData Scheme(string name, Color background, Color obstacle)
        {
            // The fog uses the background colour. Each scheme gets fresh floor and obstacle
            // materials named after it.
            var scheme = Asset<ColorSchemeData>(name);
            scheme.BackgroundColor = background;
            scheme.FogColor = background;
            scheme.FloorMaterial = Mat(name + "Floor", Color.white);
            scheme.ObstacleMaterial = Mat(name + "Obstacle", obstacle);
            return scheme;
        }

        static SkinConfig Skin(string id, string name, bool isDefault, int level, string condition, Color color, bool doubleSided)
        {
            // The id is both the asset name and the name of the new empty sprite and mesh.
            var skin = Asset<SkinConfig>(id);
            skin.id = id;
            skin.name = name;
            skin.isDefault = isDefault;
            skin.condition = new ConditionData { level = level, description = condition };
            skin.icon = new Sprite { name = id };
            skin.mesh = new Mesh { name = id };
            skin.material = Mat(id, color);
            skin.isDoubleSidedSkin = doubleSided;
            return skin;
        }
    }
}
