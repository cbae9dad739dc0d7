// The level prefabs the host's Resources serve ("Levels/Mode_1/Level_N" draw, "Levels/Mode_2/Level_N" cut):
// small levels with a dog, a cat and the ground, enough to win and to lose; the cut levels add a rope and a
// sliceable block, and the cut level 2 the items. "Hints/Mode_1/Level_N" is the draw level's hint line.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Builds each level or hint object the first time its resource path is asked for and hands
    /// back the same object afterward; Assets.Load sends every path that starts with "Levels/" or
    /// "Hints/" here.
    /// </summary>
    public static class Levels
    {
        /// <summary>
        /// The highest level number that both modes serve. In Load, numbers 1 and 2 pass for any
        /// mode; a higher number passes only under Mode_1 and only when DrawWorlds lists it, so
        /// "Levels/Mode_2/Level_3" gets null.
        /// </summary>
        public const int PerMode = 2;
        /// <summary>The draw levels past the first two: 3 in world 2, 4 in world 3 (with a cake), 15 and 40 (the rate prompt's).</summary>
        static readonly Dictionary<int, WorldMap> DrawWorlds = new Dictionary<int, WorldMap>
        {
            [3] = WorldMap.WorldMap_2, [4] = WorldMap.WorldMap_3, [15] = WorldMap.WorldMap_1, [40] = WorldMap.WorldMap_1,
        };
        /// <summary>
        /// Keyed by the full path, so "Levels/Mode_1/Level_2" and "Hints/Mode_1/Level_2" are
        /// separate entries. A stored null, or an object Unity has destroyed (which compares equal
        /// to null), makes Load build again.
        /// </summary>
        static readonly Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();

        public static GameObject Load(string path)
        {
            // A valid path has exactly three segments, such as "Levels/Mode_1/Level_15" giving
            // "Levels", "Mode_1" and "Level_15".
            string[] parts = path.Split('/');
            // && binds tighter than ||, so each side of an || is one whole test. For
            // "Levels/Mode_1/Level_15", number is 15, which is above PerMode but a DrawWorlds key,
            // so the path passes. An unknown mode such as "Mode_3" with number 1 also passes here
            // and then builds null below.
            if (parts.Length != 3 || parts[0] != "Levels" && parts[0] != "Hints" || !int.TryParse(parts[2].Replace("Level_", ""), out int number)
                || number < 1 || number > PerMode && !(parts[1] == "Mode_1" && DrawWorlds.ContainsKey(number)))
            {
                // A null result lets Assets.Load report that there is no such asset.
                return null;
            }
            if (!made.TryGetValue(path, out GameObject level) || level == null)
            {
                // Every prefab made in Scenes and Placeholders is built inside the same AssetScope
                // bracket, so the level's objects are made as assets and not as objects of the
                // running scene. The decrement comes after the build even when the build returns
                // null.
                Engine.AssetScope++;
                // Hints exist only for Mode_1. Levels use Draw for Mode_1 and Cut for Mode_2, and
                // any other mode gives null, which is still cached below.
                level = parts[0] == "Hints" ? (parts[1] == "Mode_1" ? Hint(number) : null)
                    : parts[1] == "Mode_1" ? Draw(number) : parts[1] == "Mode_2" ? Cut(number) : null;
                Engine.AssetScope--;
                if (level != null)
                {
                    // Runs after the scope is closed. Empty serialized references are filled from
                    // the level's own component instances or from new asset placeholders, never
                    // from the scene.
                    Placeholders.FillAsset(level);
                }
                // The result is cached even when it is null; the null check in the lookup makes
                // such an entry build again on the next request.
                made[path] = level;
            }
            return level;
        }

        /// <summary>
        /// Scenes.Make returns the component the new object already has, or adds one. The position
        /// is local to the parent, so every part of a level sits relative to the level's root.
        /// </summary>
        static T Part<T>(string name, Transform parent, Vector2 position, string tag = "Untagged") where T : Component
        {
            // With a null parent, the part becomes a root object.
            T part = Scenes.Make<T>(name, parent);
            part.transform.localPosition = position;
            part.gameObject.tag = tag;
            return part;
        }

        /// <summary>
        /// A physical pet: a dynamic Rigidbody2D, a circle of radius 0.5 (1 unit across), a sprite,
        /// the "Character" layer and a ReTime component. The caller chooses the name, the tag and
        /// the shop type.
        /// </summary>
        static void Pet(string name, UserObject.ROOT_SHOP_VALUE type, string tag, Transform level, Vector2 position)
        {
            CharacterController pet = Part<CharacterController>(name, level, position, tag);
            pet.type_object = type;
            pet.type_physic = CharacterController.TYPE_PHYSIC.PHYSIC;
            pet.gameObject.AddComponent<Rigidbody2D>();
            pet.gameObject.AddComponent<CircleCollider2D>().radius = 0.5f;
            pet.gameObject.AddComponent<SpriteRenderer>();
            pet.gameObject.layer = LayerMask.NameToLayer("Character");
            pet.gameObject.AddComponent<ReTime>();
        }

        /// <summary>
        /// A 12×1 box centred at y = -4, so its top is at y = -3.5 and it spans x from -6 to 6. A
        /// pet of radius 0.5 resting on it has its centre at y = -3.
        /// </summary>
        static void Ground(Transform level)
        {
            BoxCollider2D ground = Part<BoxCollider2D>("Ground", level, new Vector2(0, -4), GameConst.tag_Ground);
            ground.size = new Vector2(12, 1);
        }

        /// <summary>
        /// A draw level: a dog at (-2, 1), a cat at (2, 1) and the ground. The world comes from
        /// DrawWorlds, or WorldMap_1 when the number is not listed. For example, 4 maps to
        /// WorldMap_3 and so gets the cake; 1 and 2 use WorldMap_1.
        /// </summary>
        static GameObject Draw(int number)
        {
            LevelController level = Scenes.Make<LevelController>("Level_" + number);
            // showHint is false only for level 1. Every draw level starts with 100 ink.
            level.levelInfor = new LevelInfor
            {
                levelNumber = number,
                modeGame = UtilsGame.TYPE_MODE.TYPE_DRAW,
                worldMap = DrawWorlds.TryGetValue(number, out WorldMap world) ? world : WorldMap.WorldMap_1,
                Ink_Sum = 100,
                showHint = number > 1
            };
            Pet("Dog", UserObject.ROOT_SHOP_VALUE.DOG, GameConst.tag_Character_Dog, level.transform, new Vector2(-2, 1));
            Pet("Cat", UserObject.ROOT_SHOP_VALUE.CAT, GameConst.tag_Character_Cat, level.transform, new Vector2(2, 1));
            Ground(level.transform);
            // Among the served numbers, only 4 reaches WorldMap_3.
            if (level.levelInfor.worldMap == WorldMap.WorldMap_3)
            {
                // The cake is made like a pet and then switched to static physics, so it stays at
                // (0, -2) between the pets and the ground.
                Pet("Cake", UserObject.ROOT_SHOP_VALUE.PIE, GameConst.tag_Character_Cake, level.transform, new Vector2(0, -2));
                // Find works because Pet named the child "Cake" and parented it to the level's
                // root.
                level.transform.Find("Cake").GetComponent<CharacterController>().type_physic = CharacterController.TYPE_PHYSIC.STATIC;
            }
            return level.gameObject;
        }

        /// <summary>The level's hint: a line under the pets from the dog's side to the cat's.</summary>
        static GameObject Hint(int number)
        {
            // The number only names the object; every hint has the same shape.
            LineRenderer line = Scenes.Make<LineRenderer>("Hint_" + number);
            line.positionCount = 5;
            // Five points at x = -2, -1, 0, 1, 2 and y = -0.5, from the dog's x to the cat's x,
            // below the pets at y = 1.
            for (int i = 0; i < 5; i++)
            {
                line.SetPosition(i, new Vector3(-2 + i, -0.5f, 0));
            }
            // DrawHint is given the renderer that holds the points.
            line.gameObject.AddComponent<DrawHint>().m_lineRenderer = line;
            return line.gameObject;
        }

        /// <summary>
        /// A cut level: the dog hangs from a rope, the cat stands on the ground, and a static block
        /// sits above the cat.
        /// </summary>
        static GameObject Cut(int number)
        {
            Level_Cut level = Scenes.Make<Level_Cut>("Level_" + number);
            // Lines scale with the level: level 1 gets 3 and level 2 gets 4. numStar stays 0
            // unless the items are added.
            level.level_Cut_Infor = new Level_Cut_Infor { levelNumber = number, worldMap = WorldMap.WorldMap_1, line_Sum = 2 + number, numberLine = 2 + number, numStar = 0 };
            // The dog is placed below the rope's last link, which ends up at world y = 2.5.
            Pet("Dog", UserObject.ROOT_SHOP_VALUE.DOG, GameConst.tag_Character_Dog, level.transform, new Vector2(-2, 2));
            // With radius 0.5, the cat's bottom is at y = -3.5, which is the ground's top.
            Pet("Cat", UserObject.ROOT_SHOP_VALUE.CAT, GameConst.tag_Character_Cat, level.transform, new Vector2(2, -3));
            Ground(level.transform);

            // The rope: an anchor and three links, each hanging from the one above by a hinge.
            Rope rope = Part<Rope>("Rope", level.transform, new Vector2(-2, 4));
            // The anchor's body is static, so the chain hangs from a fixed point at (-2, 4).
            Rigidbody2D above = rope.gameObject.AddComponent<Rigidbody2D>();
            above.bodyType = RigidbodyType2D.Static;
            // Links sit at local y = -0.5, -1 and -1.5, which is world y = 3.5, 3 and 2.5. Each
            // link's hinge joins it to the body above, and `above` then moves down to this link,
            // so the hinges form one chain.
            for (int i = 1; i <= 3; i++)
            {
                BoxCollider2D link = Part<BoxCollider2D>("Link_" + i, rope.transform, new Vector2(0, -0.5f * i), GameConst.tag_Rope);
                link.size = new Vector2(0.2f, 0.5f);
                // The "Rope" layer is the one that Scenes gives the cut scene's slicer as its rope
                // mask.
                link.gameObject.layer = LayerMask.NameToLayer("Rope");
                // Every link also carries a Rope component whose chain points back at the anchor's
                // transform.
                link.gameObject.AddComponent<Rope>().chain = rope.transform;
                link.gameObject.AddComponent<Rigidbody2D>();
                link.gameObject.AddComponent<HingeJoint2D>().connectedBody = above;
                above = link.GetComponent<Rigidbody2D>();
            }
            // The dog's own hinge hangs it from the lowest link, so cutting a link drops the dog.
            level.transform.Find("Dog").gameObject.AddComponent<HingeJoint2D>().connectedBody = above;

            // The block a swipe can slice in two.
            PolygonCollider2D block = Part<PolygonCollider2D>("Block", level.transform, new Vector2(2, -1.5f));
            // The "Slice" layer matches the slicer's main layer mask in the cut scene.
            block.gameObject.layer = LayerMask.NameToLayer("Slice");
            block.gameObject.AddComponent<SpriteRenderer>();
            // A static body keeps the block at (2, -1.5), above the cat, until it is sliced.
            block.gameObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
            // Only cut level 2 gets the items. Its numStar of 1 matches the single star that Items
            // places.
            if (number == 2)
            {
                Items(level.transform);
                level.level_Cut_Infor.numStar = 1;
            }
            return level.gameObject;
        }

        /// <summary>
        /// Each item gets a box collider. trigger decides whether contacts arrive as trigger enters
        /// or as collisions, which is how the player's contact command tells them apart.
        /// </summary>
        static ItemsController Item(string name, ItemsController.TYPE_ITEM_OBJECT type, Transform parent, Vector2 position, bool trigger, string tag = "Untagged")
        {
            ItemsController item = Part<ItemsController>(name, parent, position, tag);
            item.type_object = type;
            item.gameObject.AddComponent<BoxCollider2D>().isTrigger = trigger;
            return item;
        }

        /// <summary>The cut level 2's items: a star, the four hazards, a teleport, a spring, a hand punch and a
        /// conveyor with its wheels.</summary>
        static void Items(Transform level)
        {
            // The star, the laser and the fire are triggers; the saw and the thorn are solid
            // boxes. Each carries the tag that its GameConst entry names.
            Item("Star", ItemsController.TYPE_ITEM_OBJECT.STAR, level, new Vector2(0, 1), true, GameConst.star);
            Item("Laser", ItemsController.TYPE_ITEM_OBJECT.LASER, level, new Vector2(-5, 0), true, GameConst.tag_Item_Laser);
            Item("Saw", ItemsController.TYPE_ITEM_OBJECT.SAW, level, new Vector2(-5, -2), false, GameConst.tag_Item_Saw);
            Item("Fire", ItemsController.TYPE_ITEM_OBJECT.FIRE, level, new Vector2(5, 0), true, GameConst.tag_Item_Fire);
            Item("Thorn", ItemsController.TYPE_ITEM_OBJECT.THORN, level, new Vector2(5, -2), false, GameConst.tag_Item_Rectangle_Thorn);

            // The manager sits at the level's origin, so each port's position is also its position
            // in the level.
            TransferportManager teleport = Part<TransferportManager>("Teleport", level, Vector2.zero);
            // Only the entry port is flagged as the way in. Both ports get a reference to the same
            // manager.
            teleport.Item_In = Item("Teleport_In", ItemsController.TYPE_ITEM_OBJECT.TRANFESPORT_PORT, teleport.transform, new Vector2(-4, -3), true);
            teleport.Item_In.isTranferport_In = true;
            teleport.Item_Out = Item("Teleport_Out", ItemsController.TYPE_ITEM_OBJECT.TRANFESPORT_PORT, teleport.transform, new Vector2(4, 3), true);
            teleport.Item_In.transferportManager = teleport.Item_Out.transferportManager = teleport;

            Item_Springs_Controller spring = Part<Item_Springs_Controller>("Spring", level, new Vector2(0, -3), GameConst.tag_Item_Springs);
            // The spring's three animation states get names that the placeholder skeleton does not
            // check.
            spring.animIdle = "Idle";
            spring.animNhunxuong = "Press";
            spring.animNaylen = "Release";
            // The box that detects a press sits on the spring's own object and points back at the
            // spring.
            spring.gameObject.AddComponent<Item_Springs_Box>().springs_Controller = spring;
            spring.gameObject.AddComponent<BoxCollider2D>();

            // The fist moves out 10 units and back at a speed whose step does not divide the way.
            Item_HandPunch_Controller punch = Part<Item_HandPunch_Controller>("HandPunch", level, new Vector2(5, 2));
            punch.boneChange = "fist";
            punch.animIdle = "Idle";
            punch.animPunch = "Punch";
            punch.speedPunch = 6;
            // The fist is a child at the arm's origin and refers back to the arm controller.
            Item_HandPunch_BoxController fist = Part<Item_HandPunch_BoxController>("Fist", punch.transform, Vector2.zero);
            fist.item_HandPunch = punch;
            fist.gameObject.AddComponent<BoxCollider2D>();

            // The conveyor is solid. Its SurfaceEffector2D moves bodies along its surface, and its
            // two wheels sit one unit to each side.
            ItemsController belt = Item("Conveyor", ItemsController.TYPE_ITEM_OBJECT.CONVERYOR_BELT, level, new Vector2(0, -2.5f), false);
            belt.gameObject.AddComponent<SurfaceEffector2D>();
            belt.dataWheel = new[] { Part<Transform>("Wheel_1", belt.transform, new Vector2(-1, 0)), Part<Transform>("Wheel_2", belt.transform, new Vector2(1, 0)) };
        }
    }
}
