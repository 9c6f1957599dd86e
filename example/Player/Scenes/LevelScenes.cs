using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using B = Interface.Buttons;
using E = Game.elementType;

namespace Player
{
    /// <summary>
    /// The levels. Tiles and cells are 0.5 square; the field is 34 cells (17 units) wide, so the camera
    /// and the checker keep x 0. The granny's and the enemies' pivots stand Up above their floor row.
    /// </summary>
    public static class LevelScenes
    {
        /// <summary>
        /// W is one cell. Up is the pivot's height above its floor row's centre. StartX, StartY is
        /// the granny's start cell: the centre of the first cell of the start floor.
        /// </summary>
        const float W = 0.5f, Up = 1.235f, StartX = -5.75f, StartY = 0.25f;

        static readonly string[] sounds =
        {
            "aud_get_pill", "aud_get_speaker", "aud_get_cat", "aud_win_mus", "aud_lose_mus", "aud_block", "aud_granny_fall",
            "aud_new_record", "aud_touch_button", "aud_granny_display", "aud_granny_display_smiling", "aud_granny_display_evil", "aud_granny_display_calm"
        };

        public static void Register()
        {
            SceneManager.AddBuilder("tutorial_1", () => BuildTutorial(1));
            SceneManager.AddBuilder("tutorial_2", () => BuildTutorial(2));
            SceneManager.AddBuilder("tutorial_3", () => BuildTutorial(3));
            SceneManager.AddBuilder("test", BuildTest);
        }

        /// <summary>Tutorial 1: tiles down onto a lower floor; 2: pick-ups, tiles right over a gap; 3: a weapon, down, then left past a cleaning lady.</summary>
        static void BuildTutorial(int number)
        {
            GameObject scripts = Level(out MapManager map, out GameObject ui);
            Build.Add<TutorialLevel>(scripts).number = number;
            GameObject panel = Build.Obj("panel_tutorial", ui, typeof(CanvasGroup));
            // Starts at alpha 0, so Screen leaves the tutorial panel out until it is shown.
            panel.GetComponent<CanvasGroup>().alpha = 0f;
            Build.Text("text_tutorial", panel, "");
            // The lambda reads button only when clicked, by which point it has been assigned
            // below.
            ButtonTutorial button = null;
            GameObject go = Build.Button("button_tutorial", panel, () => button.Click()).gameObject;
            Build.Clips(go, "touch_button_1", "TouchAnimEnd");
            button = Build.Add<ButtonTutorial>(go);
            Build.Add<Tutorial>(scripts).panelTutorial = panel.GetComponent<CanvasGroup>();

            GameObject floors = Build.Obj("floors");
            // 8 cells centred at StartX + 1.75 = -4 span x -6 to -2, so the granny at -5.75 stands
            // on its first cell.
            GameObject start = Floor(floors, 8, StartX + 1.75f, StartY);
            if (number == 2)
            {
                Item("tablet", start, -1.25f, typeof(Tablet));
                Item("cat", start, -0.25f, typeof(Cat));
            }
            // Tutorial 1: x -2.5 to 0.5, 2 units lower. Tutorial 2: x -1 to 2 on the same row,
            // past a two-cell gap. Tutorial 3: x -5.5 to -2.5, 1 unit lower.
            GameObject last = number == 1 ? Floor(floors, 6, -1f, -1.75f) : number == 2 ? Floor(floors, 6, 0.5f, StartY) : Floor(floors, 6, -4f, -0.75f);
            Build.Add<GameElement>(Item("cat_tutorial", last, number == 3 ? -1.25f : 1.25f)).type = E.catTutorial;
            if (number == 3)
            {
                Item("speaker", start, 0.75f, typeof(Weapon)).GetComponent<Weapon>().number = 1;
                Cleaning(last, 0.25f, map);
            }
        }

        /// <summary>The main level: BlocksManager chains copies of the block below one another.</summary>
        static void BuildTest()
        {
            GameObject scripts = Level(out MapManager map, out _);
            Build.Obj("Chartboost", null, typeof(ModelChartboost));
            Build.Obj("EventSystem", null, typeof(UnityEngine.EventSystems.EventSystem));
            BlocksManager blocks = Build.Add<BlocksManager>(scripts);
            blocks.blocksPrefabs = new[] { Block(map) };
        }

        static GameObject Level(out MapManager map, out GameObject ui)
        {
            FloorManager.ResetStatic(); // the floor count is static; the game's loaders clear it too
            Build.Obj("gameplay_mus", null, typeof(AudioSource), typeof(GameplayMus));
            GameObject sound = Build.Obj("sounds", null, typeof(SoundManager));
            foreach (string name in sounds) Build.Obj(name, sound, typeof(AudioSource));
            // These sound names are numbered from 1: 14 move sounds and 4 speaker sounds.
            for (int i = 1; i <= 14; i++) Build.Obj("aud_granny_move_" + i, sound, typeof(AudioSource));
            for (int i = 1; i <= 4; i++) Build.Obj("aud_granny_speaker_" + i, sound, typeof(AudioSource));

            // The root CanvasGroup lets Screen list the counters and other top-level texts under
            // [UI].
            ui = Build.Obj("UI", null, typeof(CanvasGroup));
            GameObject scripts = Build.Obj("scripts", null, typeof(GameXmlParser), typeof(FSMManager), typeof(GameManager), typeof(CellManager),
                typeof(WeaponManager), typeof(IndicatorManager), typeof(CharacterDirectionManager));
            TileManager tiles = Build.Add<TileManager>(scripts);
            tiles.tiles_v = new GameObject[10];
            tiles.tiles_h = new GameObject[10];
            for (int i = 0; i < 10; i++)
            {
                tiles.tiles_v[i] = Prefab("tile_v_" + i, new Vector2(W, W), typeof(Animator), typeof(Tile));
                tiles.tiles_h[i] = Prefab("tile_h_" + i, new Vector2(W, W), typeof(Animator), typeof(Tile));
            }
            // Index 0 of each ten-variant set is the default tile.
            tiles.tile_v = tiles.tiles_v[0];
            tiles.tile_h = tiles.tiles_h[0];
            tiles.tilesParent = Build.Obj("tiles").transform;

            GridManager grid = Build.Add<GridManager>(scripts);
            // Both coefficients equal 17, the field's width in units.
            grid.MIN_X_COEFFICIENT = grid.MAX_X_COEFFICIENT = 17;
            grid.cell = Prefab("cell", new Vector2(W, W), typeof(Cell), typeof(GameElement));
            grid.cell.GetComponent<GameElement>().type = E.cell;
            // A 0.1 square at the cell's centre, marked as its centre.
            Build.Add<GameElement>(Box("cell_center", grid.cell, Vector2.zero, new Vector2(0.1f, 0.1f)).gameObject).type = E.cellCenter;
            Build.Obj("arrows", grid.cell, typeof(Animator), typeof(CellArrows), typeof(SpriteRenderer));
            grid.border_h_left = Prefab("border_h_left", new Vector2(W, W), typeof(Border));
            grid.border_h_right = Prefab("border_h_right", new Vector2(W, W), typeof(Border));
            grid.border_v_up = Prefab("border_v_up", new Vector2(W, W));
            grid.border_v_down = Prefab("border_v_down", new Vector2(W, W));
            grid.cellsParent = Build.Obj("cells").transform;
            grid.bordersParent = Build.Obj("borders").transform;

            map = Build.Add<MapManager>(scripts);
            map.cleaningBorder = Prefab("cleaning_border", new Vector2(0.1f, 3f)).transform;
            map.ballStart = Prefab("ball_start", new Vector2(0.2f, 0.2f)).transform;
            map.wave_h = Wave("wave_h", new Vector2(0.7f, 1.82f));
            map.wave_v = Wave("wave_v", new Vector2(1.82f, 0.7f));
            Build.Add<SkinManager>(scripts).skins = new[] { Granny(map) };

            GameUIManager gui = Build.Add<GameUIManager>(scripts);
            gui.textTile = Build.Text("text_tile", ui, "");
            gui.textCat = Build.Text("text_cat", ui, "");
            gui.textTablet = Build.Text("text_tablet", ui, "");
            Build.UIButton("button_pause", ui, B.Pause);
            GameObject directions = Build.Obj("panel_direction", ui, typeof(CanvasGroup), typeof(Animator), typeof(PanelDirectionManager));
            foreach (string name in new[] { "button_down", "button_right", "button_left" })
            {
                ButtonDirection direction = null;
                GameObject go = Build.Button(name, directions, () => direction.Click()).gameObject;
                Build.Add<Animator>(go);
                direction = Build.Add<ButtonDirection>(go);
            }
            Animator granny = Build.Obj("granny", ui, typeof(Animator), typeof(InterfaceGranny)).GetComponent<Animator>();
            // Show fires its start handler at 0.3 s and its stop handler at 0.6 s; each face hides
            // at 1 s, and its hide clip stops at 0.3 s.
            granny.AddClip("show", 0.3f, "StartAnimGrannyHandler");
            granny.AddClip("show", 0.6f, "StopAnimGrannyHandler");
            foreach (string face in new[] { "evil", "smiling", "calm" })
            {
                granny.AddClip(face, 1f, "HideGrannyHandler");
                granny.AddClip("hide_" + face, 0.3f, "StopAnimGrannyHandler");
            }
            GameObject panel = (gui.panelContinue = Build.Panel("panel_continue", ui)).gameObject;
            Build.Text("panel_continue_title", panel, "str_game_continue");
            gui.textContinueCost = Build.Text("panel_continue_cost", panel, "");
            Build.UIButton("button_continue_tablets", panel, B.ContinueTablets);
            Build.UIButton("button_continue_ads", panel, B.ContinueAdvertising);
            Build.UIButton("button_continue_close", panel, B.ContinueClose);
            panel = (gui.panelDeath = Build.Panel("panel_death", ui)).gameObject;
            Build.Text("panel_death_title", panel, "str_game_death");
            Build.UIButton("button_restart", panel, B.Restart);
            Build.UIButton("button_death_menu", panel, B.Menu);
            Build.Text("panel_record_title", (gui.panelRecord = Build.Panel("panel_record", ui)).gameObject, "str_game_record");
            panel = (gui.panelPause = Build.Panel("panel_pause", ui)).gameObject;
            Build.Text("panel_pause_title", panel, "str_game_pause");
            Build.UIButton("button_resume", panel, B.Resume);
            Build.UIButton("button_menu", panel, B.Menu);
            gui.panelWait = Build.MessagePanel("panel_wait", ui);
            gui.panelError = Build.MessagePanel("panel_error", ui);
            Build.UIButton("button_error_back", gui.panelError.gameObject, B.BackToMenu);
            StartScenes.LoadingPanel(ui);

            Indicator indicator = Build.Obj("indicator", null, typeof(SpriteRenderer), typeof(Indicator)).GetComponent<Indicator>();
            indicator.sprites = new Sprite[10];
            // Ten sprites, filling indices 0 to 9.
            for (int i = 0; i < 10; i++) indicator.sprites[i] = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));

            // the camera settles Up + 1.75 below the granny (a row boundary), 2 above where it starts
            Camera camera = Build.Obj("camera", null, typeof(Camera), typeof(OLDTVScreen), typeof(OLDTVTube), typeof(CameraTVManager),
                typeof(CameraPositionManager)).GetComponent<Camera>();
            camera.tag = "MainCamera";
            camera.orthographic = true;
            // Size 10 shows 20 units tall, and aspect 0.9 gives 18 wide. The borders at ±10.5 and
            // ±9.5 therefore lie just outside the view.
            camera.orthographicSize = 10f;
            camera.aspect = 0.9f;
            // y = 0.25 - 3.75 = -3.5. The granny's pivot is at 1.485, so the settled camera is at
            // -1.5.
            float y = StartY - 3.75f;
            camera.transform.position = new Vector3(0, y, -10f);
            Build.Obj("back", camera.gameObject);
            Box("screen_border_up", camera.gameObject, new Vector2(0, 10.5f), new Vector2(20f, 0.2f));
            Box("screen_border_down", camera.gameObject, new Vector2(0, -10.5f), new Vector2(20f, 0.2f));
            Box("screen_border_left", camera.gameObject, new Vector2(-9.5f, 0), new Vector2(0.2f, 22f));
            Box("screen_border_right", camera.gameObject, new Vector2(9.5f, 0), new Vector2(0.2f, 22f));

            // rides on the camera; its first child is switched off, its second sets how low it may go; the
            // top triggers start above the field and settle 10 above the camera, between two rows
            GameObject check = Build.Obj("check_objects", null, typeof(Rigidbody2D), typeof(CheckObjectsPositionManager));
            check.GetComponent<Rigidbody2D>().isKinematic = true;
            // Starts at -5.5, so check_cells and check_borders begin at 4.5.
            check.transform.position = new Vector3(0, y - 2f, 0);
            check.GetComponent<CheckObjectsPositionManager>().player = camera.transform;
            Build.Obj("check_off", check);
            Build.Obj("check_depth", check).transform.localPosition = new Vector3(0, 1000f, 0);
            // x 0.25 is a cell column's centre. The borders' check at -8.75 lies half a cell
            // outside the field's left edge at -8.5.
            Build.Add<CheckInvisibleGameElement>(Box("check_cells", check, new Vector2(W / 2, 10f), new Vector2(0.1f, 0.05f)).gameObject);
            Build.Add<CheckInvisibleGameElement>(Box("check_borders", check, new Vector2(-8.5f - W / 2, 10f), new Vector2(0.1f, 0.1f)).gameObject);
            // At -11, just under the view's bottom edge at -10 below the camera.
            Build.Add<CheckInvisibleCharacter>(Box("check_character", check, new Vector2(0, -11f), new Vector2(20f, 0.2f)).gameObject);
            return scripts;
        }

        /// <summary>The skin: a body on no gravity whose 0.6 push gives about 1.7 units a second.</summary>
        static GameObject Granny(MapManager map)
        {
            GameObject go = Build.Prefab("granny", typeof(Rigidbody2D), typeof(Animator), typeof(CharacterFSMManager), typeof(CharacterActionsManager), typeof(CharacterHandlersManager));
            // (-5.75, 1.485): Up above the start floor row.
            go.transform.position = new Vector3(StartX, StartY + Up, 0);
            Rigidbody2D rb = go.GetComponent<Rigidbody2D>();
            rb.gravityScale = 0f;
            rb.mass = 0.007f;
            Animator animator = go.GetComponent<Animator>();
            foreach (string fight in new[] { "start_fight", "start_fight_v" })
            {
                animator.AddClip(fight, 0.3f, "StartBlow");
                animator.AddClip(fight, 0.6f, "EndFight");
            }
            animator.AddClip("start_death", 1f, "DeathAnimEnd");
            Build.Obj("char_h", go, typeof(Animator), typeof(SpriteRenderer));
            CharacterHandlersManager handlers = go.GetComponent<CharacterHandlersManager>();
            handlers.weapon = Build.Obj("weapon", go, typeof(Animator), typeof(SpriteRenderer));
            handlers.wave_h = map.wave_h;
            handlers.wave_v = map.wave_v;
            BoxCollider2D big = Box("char_big_collider", go, Vector2.zero, new Vector2(0.4f, 1.6f));
            // 1.6 tall, offset -0.5: spans from 1.3 below the pivot to 0.3 above it.
            big.offset = new Vector2(0, -0.5f);
            BoxCollider2D center = Box("char_center", go, Vector2.zero, new Vector2(0.1f, 0.1f));
            // Puts the centre collider on the floor row's centre, at StartY for the start
            // position.
            center.offset = new Vector2(0, -Up);
            handlers.colliderBig = big.transform;
            handlers.colliderCenter = center.transform;
            go.GetComponent<CharacterActionsManager>().char_center = center;
            return go;
        }

        /// <summary>
        /// A block 8 units tall: start floor with a tablet, a cat and a weapon, a gap, a cleaning lady's
        /// floor, and lower floors with a boy and ball, a ghost, a diagonal boy and a native ad.
        /// </summary>
        static Block Block(MapManager map)
        {
            GameObject go = Build.Prefab("block_0", typeof(Block));
            Block block = go.GetComponent<Block>();
            // Each check line spans the full 17-unit field. Start is at 2.5, the character's start
            // at -2.5 and finish at -4.5, in block-local units.
            block.start = Check("block_start", go, Game.checkElementType.blockStart, 2.5f);
            Check("block_start_character", go, Game.checkElementType.blockStartCharacter, -2.5f);
            block.finish = Check("block_finish", go, Game.checkElementType.blockFinish, -4.5f);
            Transform[] points = { Build.Obj("teleport_point_1", go).transform, Build.Obj("teleport_point_2", go).transform };

            GameObject start = Floor(go, 8, StartX + 1.75f, StartY);
            block.startFloor = start.transform;
            Item("tablet", start, -1.25f, typeof(Tablet));
            Item("cat", start, -0.25f, typeof(Cat));
            Item("speaker", start, 0.75f, typeof(Weapon)).GetComponent<Weapon>().number = 1;

            // x -1 to 2: the same two-cell gap after the start floor as tutorial 2.
            GameObject floor = Floor(go, 6, 0.5f, StartY);
            Cleaning(floor, 0.75f, map);

            // x 3.5 to 6.5, 2 units below the start row.
            floor = Floor(go, 6, 5f, -1.75f);
            Boy boy = Thrower("boy", floor, -1.25f);
            Ball ball = Build.Add<Ball>(Ball("ball", floor));
            ball.ball_start = map.ballStart.gameObject;
            ball.boy = boy.gameObject;
            // Enemy adds its sprites first and small_collider after them. With the boy's 2
            // sprites, child 2 is small_collider. Changing the sprite count moves that index.
            ball.smallCollider = boy.transform.GetChild(2).gameObject;
            boy.ball = ball;
            Build.Obj("frame", Item("native_ads", floor, 1.25f, typeof(NativeAdsAction), 1.5f), typeof(SpriteRenderer));
            // (5.75, -1.75): 0.75 right of this floor's centre.
            points[1].position = new Vector3(floor.transform.position.x + 0.75f, floor.transform.position.y, 0);
            points[1].gameObject.AddComponent<TeleportPoint>().floor = floor.GetComponent<Floor>();

            // x -7.5 to -4.5, 3.5 below the start row. Teleport point 0 is its centre.
            floor = Floor(go, 6, -6f, -3.25f);
            points[0].position = new Vector3(floor.transform.position.x, floor.transform.position.y, 0);
            points[0].gameObject.AddComponent<TeleportPoint>().floor = floor.GetComponent<Floor>();
            GameObject ghost = Enemy("ghost", floor, 0f, new Vector2(0.6f, 1.2f), E.ghostField, E.ghost, 4, typeof(TeleportObject));
            TeleportObject teleport = ghost.GetComponent<TeleportObject>();
            teleport.distance = 1f;
            teleport.points = points;
            teleport.GetComponent<Animator>().AddClip("start_teleport", 0.5f, "ChangePosition");
            teleport.GetComponent<Animator>().AddClip("stop_teleport", 0.5f, "StopTeleport");

            // x 2 to 4, 4 units below the start row.
            floor = Floor(go, 4, 3f, -3.75f);
            Boy thrower = Thrower("boy_diagonal_thrower", floor, -0.75f);
            GameObject diagonal = Build.Obj("boy_diagonal", floor, typeof(BoyDiagonal));
            // Same local x as the thrower, at the pivot height every enemy uses.
            diagonal.transform.localPosition = new Vector3(-0.75f, Up, 0);
            diagonal.GetComponent<BoyDiagonal>().distance = new Vector2(3f, 2f);
            foreach (string side in new[] { "left", "right", "up", "down" })
            {
                GameObject anchor = Build.Obj("anchor_" + side, diagonal);
                // Only the left anchor carries the ball; every anchor gets a border box.
                if (side == "left")
                {
                    BallDiagonal throwBall = Build.Add<BallDiagonal>(Ball("ball_diagonal", anchor));
                    throwBall.transform.localPosition = new Vector3(-0.23f, 1.4f, 0);
                    throwBall.boy = thrower.gameObject;
                    throwBall.smallCollider = thrower.transform.GetChild(2).gameObject;
                    thrower.ballDiagonal = throwBall;
                }
                Box("boy_d_border_" + side, anchor, Vector2.zero, new Vector2(0.2f, 0.2f));
            }
            return block;
        }

        /// <summary>A cleaning lady pacing her floor at 0.6 a second, her field and small collider ahead of her.</summary>
        static void Cleaning(GameObject floor, float x, MapManager map)
        {
            GameObject cleaning = Enemy("cleaning", floor, x, new Vector2(1f, 1.2f), E.cleaningField, E.cleaning, 2, typeof(Cleaning));
            // The field, 1 wide, is shifted 0.5 left, so it covers from her pivot to one unit left
            // of it.
            cleaning.GetComponent<BoxCollider2D>().offset = new Vector2(-0.5f, -0.6f);
            // Child 2 is small_collider because the cleaning lady has 2 sprites.
            cleaning.transform.GetChild(2).GetComponent<BoxCollider2D>().offset = new Vector2(-0.1f, -0.6f);
            cleaning.GetComponent<Rigidbody2D>().mass = 0.01f;
            cleaning.GetComponent<Cleaning>().cleaningBorder = map.cleaningBorder;
        }

        static Transform Check(string name, GameObject block, Game.checkElementType type, float y)
        {
            BoxCollider2D box = Box(name, block, new Vector2(0, y), new Vector2(17f, 0.1f));
            Build.Add<CheckElement>(box.gameObject).type = type;
            return box.transform;
        }

        /// <summary>A floor: its parts, then floor_inside; its elements follow. Start floors have an even count.</summary>
        static GameObject Floor(GameObject parent, int coefficient, float x, float y)
        {
            // The floor's width is coefficient × W: 6 gives 3 units, 8 gives 4.
            GameObject go = Build.Obj("floor_" + coefficient, parent, typeof(Floor));
            go.GetComponent<Floor>().coefficient = coefficient;
            go.transform.localPosition = new Vector3(x, y, 0);
            for (int i = 0; i < coefficient; i++) Build.Obj("floor_part_" + i, go, typeof(SpriteRenderer));
            Build.Add<FloorInside>(Box("floor_inside", go, Vector2.zero, new Vector2(coefficient * W, W)).gameObject);
            return go;
        }

        /// <summary>
        /// Items stand 0.6 above the floor row's centre unless given another y.
        /// </summary>
        static GameObject Item(string name, GameObject floor, float x, Type script = null, float y = 0.6f)
        {
            GameObject go = Box(name, floor, new Vector2(x, y), new Vector2(0.3f, 0.3f)).gameObject;
            Build.Add<SpriteRenderer>(go);
            if (script != null) go.AddComponent(script);
            return go;
        }

        /// <summary>An enemy: its field collider and AttachObject on the root, its sprites, then small_collider.</summary>
        static GameObject Enemy(string name, GameObject floor, float x, Vector2 size, E field, E touch, int sprites, Type script)
        {
            // Children are added in order: sprites, then small_collider. Code reads small_collider
            // as child index sprites.
            GameObject go = Build.Obj(name, floor, typeof(Rigidbody2D), typeof(FixedJoint2D), typeof(Animator), typeof(AudioSource), typeof(BoxCollider2D));
            go.transform.localPosition = new Vector3(x, Up, 0);
            Rigidbody2D rb = go.GetComponent<Rigidbody2D>();
            rb.gravityScale = 0f;
            // The cleaning lady is the only enemy whose body is not kinematic.
            rb.isKinematic = script != typeof(Cleaning);
            BoxCollider2D box = go.GetComponent<BoxCollider2D>();
            box.size = size;
            // 1.2 tall and offset -0.6: the box runs from the pivot down to 0.035 above its floor
            // row's centre.
            box.offset = new Vector2(0, -0.6f);
            box.isTrigger = true;
            Build.Add<GameElement>(go).type = field;
            Build.Add<AttachObject>(go);
            go.AddComponent(script);
            for (int i = 0; i < sprites; i++) Build.Obj(name + "_sprite_" + i, go, typeof(SpriteRenderer));
            BoxCollider2D small = Box("small_collider", go, Vector2.zero, new Vector2(0.3f, 1.2f));
            small.offset = new Vector2(0, -0.6f);
            Build.Add<GameElement>(small.gameObject).type = touch;
            return go;
        }

        /// <summary>A ball-throwing boy: his throw clip launches the ball after the static pose.</summary>
        static Boy Thrower(string name, GameObject floor, float x)
        {
            GameObject go = Enemy(name, floor, x, new Vector2(0.6f, 1.2f), E.boyHorizontalField, E.boyHorizontal, 2, typeof(Boy));
            go.GetComponent<Animator>().AddClip("start_throw", 0.3f, "StartThrow");
            return go.GetComponent<Boy>();
        }

        static GameObject Ball(string name, GameObject parent)
        {
            GameObject go = Build.Obj(name, parent, typeof(Rigidbody2D), typeof(CircleCollider2D));
            go.GetComponent<Rigidbody2D>().gravityScale = 0f;
            CircleCollider2D circle = go.GetComponent<CircleCollider2D>();
            circle.radius = 0.15f;
            circle.isTrigger = true;
            Build.Add<GameElement>(go).type = E.ball;
            return go;
        }

        static GameObject Wave(string name, Vector2 size)
        {
            GameObject go = Prefab(name, size, typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(Wave));
            go.GetComponent<Rigidbody2D>().gravityScale = 0f;
            return go;
        }

        static GameObject Prefab(string name, Vector2 size, params Type[] components)
        {
            // Every prefab built here carries a trigger box of the given size.
            GameObject go = Build.Prefab(name, typeof(BoxCollider2D));
            BoxCollider2D box = go.GetComponent<BoxCollider2D>();
            box.size = size;
            box.isTrigger = true;
            foreach (Type type in components) go.AddComponent(type);
            return go;
        }

        static BoxCollider2D Box(string name, GameObject parent, Vector2 position, Vector2 size)
        {
            BoxCollider2D box = Build.Obj(name, parent, typeof(BoxCollider2D)).GetComponent<BoxCollider2D>();
            box.transform.localPosition = position;
            box.size = size;
            // Every box from here is a trigger.
            box.isTrigger = true;
            return box;
        }
    }
}
