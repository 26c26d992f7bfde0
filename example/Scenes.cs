/*
 * Builds the menu, game and ad scenes in code and registers each with Engine under a scene name.
 * BuildGame first puts every game controller on one root object. It then builds the UI, the text
 * and explosion pools and three identical maps. Next come the bullet, explosion, turret and
 * end-point templates, which it hands to the controllers' prefab fields, followed by one inactive
 * player tank and twenty inactive drones. MakeUnit and MakeBullet give every unit and bullet the
 * same child layout and physics setup. BuildMap mirrors each map's layout between the two teams.
 * Every object goes through Make, so each position is relative to its parent.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part: the three scenes, built in code with every object, component and field that the
/// scripts look up. Team 0's base is at z = -60, team 1's at z = +60; paths run at x = -20, 0 and 20, and
/// the turrets, end points and walls stand in the lanes between them.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// X positions of the path lanes. BuildMap makes one Path per lane for each team, so each team
	/// gets three paths.
	/// </summary>
	static readonly float[] pathLanes = { -20, 0, 20 };
	/// <summary>
	/// X positions kept clear of paths. The turret spots and walls use both, and the end point
	/// spots use only the first (-6).
	/// </summary>
	static readonly float[] freeLanes = { -6, 14 };

	/// <summary>
	/// Maps each scene name to the method that builds it. The ad scene is a single root object
	/// carrying AdmobAd.
	/// </summary>
	public static void Register ()
	{
		Engine.RegisterScene ("menu", BuildMenu);
		Engine.RegisterScene ("simple from city", BuildGame);
		Engine.RegisterScene ("admob ad", () => Make ("Ad", null, Vector3.zero, typeof(AdmobAd)));
		// The project's collision matrix: bullets pass through bullets.
		Physics.IgnoreLayerCollision (Physics.IgnoreRaycastLayer, Physics.IgnoreRaycastLayer);
	}

	/// <summary>
	/// Parents without keeping world position, so the localPosition set afterwards is exactly the
	/// offset from the parent. A null parent leaves the object at the root.
	/// </summary>
	static GameObject Make (string name, Transform parent, Vector3 localPosition, params Type[] components)
	{
		GameObject gameObject = new GameObject (name, components);
		gameObject.transform.SetParent (parent, false);
		gameObject.transform.localPosition = localPosition;
		return gameObject;
	}

	/// <summary>
	/// Passing active false builds the object switched off. Panels such as Victory, Loss and Pause
	/// therefore exist but stay hidden until switched on.
	/// </summary>
	static GameObject MakeUI (string name, Transform parent, bool active = true)
	{
		GameObject gameObject = Make (name, parent, Vector3.zero, typeof(RectTransform));
		gameObject.SetActive (active);
		return gameObject;
	}

	/// <summary>
	/// The active flag is applied before the Text is added, so a hidden label is already inactive
	/// when its Text appears.
	/// </summary>
	static Text MakeText (string name, Transform parent, string text, bool active = true)
	{
		Text label = MakeUI (name, parent, active).AddComponent<Text> ();
		label.text = text;
		return label;
	}

	/// <summary>
	/// The menu's controllers share one root. The canvas carries MenuUIController, with the two map
	/// buttons, the name field and the two toggles under "menu", and a hidden Loading Text.
	/// </summary>
	static void BuildMenu ()
	{
		Make ("Controllers", null, Vector3.zero, typeof(MenuController), typeof(MapAndLevelController), typeof(PlayerDataController));
		Transform canvas = Make ("Canvas", null, Vector3.zero, typeof(MenuUIController)).transform;
		Transform menu = MakeUI ("menu", canvas).transform;
		MakeText ("Text", MakeUI ("Play city map", menu).transform, "Play City Map");
		MakeText ("Text", MakeUI ("Play poly map", menu).transform, "Play Poly Map");
		MakeUI ("Player name", menu).AddComponent<InputField> ();
		MakeUI ("Vibrations Toggle", menu).AddComponent<Toggle> ();
		MakeUI ("Show fps", menu).AddComponent<Toggle> ();
		MakeText ("Loading Text", canvas, "Loading...", false);
	}

	static void BuildGame ()
	{
		// All game controllers sit on this one object, so the lines below reach Gameplay,
		// TurretsController and EndPointsController through it to fill their prefab fields.
		GameObject controllers = Make ("Controllers", null, Vector3.zero,
			typeof(MenuController), typeof(MapAndLevelController), typeof(PlayerDataController), typeof(ExperienceController),
			typeof(TeamsController), typeof(NpcPersonalitiesController), typeof(PlayerTanksController), typeof(PathsController),
			typeof(TanksBufferController), typeof(WavesController), typeof(EndPointsController), typeof(TurretsController),
			typeof(DamageTextController), typeof(XPTextController), typeof(LevelTextController), typeof(Gameplay));
		BuildUI ();
		BuildBuffers ();
		Transform maps = Make ("Maps", null, Vector3.zero).transform;
		// Arena, City and Poly get the same layout. BuildMap leaves each map inactive.
		foreach (string map in new[] { "Arena", "City", "Poly" }) {
			BuildMap (map, maps);
		}

		// The bullets are built before the units because MakeUnit stores them as the cannons'
		// bulletPrefab.
		BaseBullet bounceBullet = MakeBullet<BounceBullet> ("Bounce bullet");
		BaseBullet homingMissile = MakeBullet<HomingMissile> ("Homing missile");
		// The explosion template is an empty object, made a prefab and handed to Gameplay as
		// bigExplosionPrefab.
		GameObject explosion = Make ("Explosion", null, Vector3.zero);
		Engine.MakePrefab (explosion);
		controllers.GetComponent<Gameplay> ().bigExplosionPrefab = explosion;

		// Turrets fire homing missiles. Their 4 by 4 by 4 body puts Body at y = 4 / 2 - 0.5 = 1.5.
		GameObject turret = MakeUnit ("Turret", null, "NPC Unit Name", new Vector3 (4, 4, 4), homingMissile);
		turret.AddComponent<TurretUnit> ();
		turret.AddComponent<TurretAI> ();
		Engine.MakePrefab (turret);
		controllers.GetComponent<TurretsController> ().turretPrefab = turret.transform;

		// No bullet is given, so MakeUnit builds end points without a Cannon. A plain Unit with
		// isEndPoint set is all they carry.
		GameObject endPoint = MakeUnit ("Drones Controller", null, "NPC Unit Name", new Vector3 (4, 4, 4), null);
		endPoint.AddComponent<Unit> ().isEndPoint = true;
		Engine.MakePrefab (endPoint);
		controllers.GetComponent<EndPointsController> ().endPointPrefab = endPoint.transform;

		// Exactly one player tank, under PlayerTanks/Type 0, with a Rigidbody for FixedUpdate to
		// drive. It is built inactive.
		Transform playerTanks = Make ("Type 0", Make ("PlayerTanks", null, Vector3.zero).transform, Vector3.zero).transform;
		GameObject player = MakeUnit ("Player tank", playerTanks, "Unit Name", new Vector3 (4, 3, 6), bounceBullet);
		player.AddComponent<Rigidbody> ();
		player.AddComponent<TankUnit> ();
		player.AddComponent<TankController> ();
		player.SetActive (false);

		Transform tanks = Make ("Type 0", Make ("Tanks", null, Vector3.zero).transform, Vector3.zero).transform;
		// Drones are named Drone 1 to Drone 20 and built inactive under Tanks/Type 0. They share
		// the player's body and bullet but carry TankEnemyAI in place of TankController.
		for (int i = 1; i <= 20; i++) {
			GameObject tank = MakeUnit ("Drone " + i, tanks, "NPC Unit Name", new Vector3 (4, 3, 6), bounceBullet);
			tank.AddComponent<Rigidbody> ();
			tank.AddComponent<TankUnit> ();
			tank.AddComponent<TankEnemyAI> ();
			tank.SetActive (false);
		}
		Make ("TurretsParent", null, Vector3.zero);
	}

	static void BuildUI ()
	{
		// One canvas carries both GeneralUIController and PlayerSkillsUIController. Timeleft, Map
		// level and Level start empty, while StartText, TextFPS and the three end panels start
		// hidden.
		Transform canvas = Make ("UICanvas", null, Vector3.zero, typeof(GeneralUIController), typeof(PlayerSkillsUIController)).transform;
		Transform panel = MakeUI ("IngamePanel", canvas).transform;
		MakeText ("Timeleft", panel, "");
		MakeText ("StartText", panel, "Click anywhere to start", false);
		MakeText ("Map level", panel, "");
		MakeText ("TextFPS", panel, "FPS", false).gameObject.AddComponent<FpsCounter> ();
		// The experience bar's fill is the Image child named Image.
		MakeUI ("Image", MakeUI ("ExperienceBar", panel).transform).AddComponent<Image> ();
		MakeText ("Level", panel, "");
		MakeText ("Text", MakeUI ("Victory panel", canvas, false).transform, "Victory!");
		MakeText ("Text", MakeUI ("Loss panel", canvas, false).transform, "Defeat");
		MakeText ("Text", MakeUI ("Pause Panel", canvas, false).transform, "Paused");

		Transform skills = MakeUI ("Skills", canvas).transform;
		GameObject icon = MakeUI ("bullets", skills);
		icon.AddComponent<Image> ();
		((RectTransform)icon.transform).sizeDelta = new Vector2 (30, 30);
		Transform skillsMenu = MakeUI ("Skills menu", skills, false).transform;
		MakeText ("Skill points value", MakeUI ("Lower Pannel", skillsMenu).transform, "");
		// Makes one block per public static field of Skills. Each field's value is read as a
		// string and used as both the block's name and its SkillBlock.skillName, so adding a field
		// adds a block. A field whose value is not a string makes the cast throw.
		foreach (FieldInfo skillKey in typeof(Skills).GetFields (BindingFlags.Public | BindingFlags.Static)) {
			string key = (string)skillKey.GetValue (null);
			GameObject block = MakeUI (key, skillsMenu);
			block.AddComponent<SkillBlock> ().skillName = key;
			Transform levelDisplay = MakeUI ("levelDisplay", block.transform).transform;
			MakeText ("Level", levelDisplay, "");
			MakeText ("Maximum Level", levelDisplay, "");
			MakeText ("IncreaseSkill", block.transform, "+");
		}
	}

	static void BuildBuffers ()
	{
		Transform buffers = Make ("Buffers", null, Vector3.zero).transform;
		// Three pools of ten inactive texts each. Every text carries the same Text,
		// MoveGameObjectUp and DamageText components whatever its pool.
		foreach (string buffer in new[] { "DamageTextBuffer", "XPTextBuffer", "GeneralTextBuffer" }) {
			Transform parent = Make (buffer, buffers, Vector3.zero).transform;
			for (int i = 0; i < 10; i++) {
				GameObject text = MakeUI ("Text " + i, parent, false);
				text.AddComponent<Text> ();
				text.AddComponent<MoveGameObjectUp> ();
				text.AddComponent<DamageText> ();
			}
		}
		// Ten inactive, empty explosion objects under the object carrying BigExplosionsBuffer.
		Transform explosions = Make ("BigExplosionsBuffer", buffers, Vector3.zero, typeof(BigExplosionsBuffer)).transform;
		for (int i = 0; i < 10; i++) {
			Make ("Explosion " + i, explosions, Vector3.zero).SetActive (false);
		}
	}

	/// <summary>One plain layout for every map; the map stays inactive until Gameplay picks it.</summary>
	static void BuildMap (string name, Transform maps)
	{
		GameObject map = Make (name, maps, Vector3.zero);
		Transform locations = Make ("map locations", map.transform, Vector3.zero).transform;
		Transform paths = Make ("paths", locations, Vector3.zero).transform;
		Transform turrets = Make ("turretsLocations", locations, Vector3.zero).transform;
		Transform endPoints = Make ("endPointsLocations", locations, Vector3.zero).transform;
		// Team 0 uses toEnemy = 1 and team 1 uses -1, so every z is mirrored. For example, team
		// 0's spot at z = -45 becomes +45 for team 1.
		for (int team = 0; team < 2; team++) {
			float toEnemy = team == 0 ? 1 : -1;
			Transform teamPaths = Make ("team " + team, paths, Vector3.zero).transform;
			foreach (float x in pathLanes) {
				Transform path = Make ("path " + x, teamPaths, Vector3.zero, typeof(Path)).transform;
				// Waypoints go in order from the team's own base to the enemy's. Team 0's lane 20
				// runs through z = -60, -20, 20, 60, and team 1's through 60, 20, -20, -60.
				foreach (float z in new float[] { -60, -20, 20, 60 }) {
					Make ("waypoint", path, new Vector3 (x, 0, z * toEnemy));
				}
			}
			Transform teamTurrets = Make ("team " + team, turrets, Vector3.zero).transform;
			foreach (float x in freeLanes) {
				// Turret spots stand in both free lanes at z = -45 for team 0 and +45 for team 1,
				// in front of their own base.
				Make ("turret spot", teamTurrets, new Vector3 (x, 0, -45 * toEnemy));
			}
			// One end point spot per team at x = -6, behind its base: z = -65 for team 0 and +65
			// for team 1.
			Make ("end point spot " + team, endPoints, new Vector3 (freeLanes [0], 0, -65 * toEnemy));
		}
		Transform walls = Make ("walls", map.transform, Vector3.zero).transform;
		foreach (float x in freeLanes) {
			// Walls stand mid-map at z = 0 in the free lanes. A size of 4, 4, 12 centred at y = 2
			// makes them span y = 0 to 4 and z = -6 to 6.
			Make ("wall", walls, new Vector3 (x, 2, 0), typeof(BoxCollider)).GetComponent<BoxCollider> ().size = new Vector3 (4, 4, 12);
		}
		Make ("for design", map.transform, Vector3.zero);
		map.SetActive (false);
	}

	/// <summary>A unit's children as Unit, TankUnit and the AI look them up; no cannon when no bullet is given.</summary>
	static GameObject MakeUnit (string name, Transform parent, string nameBar, Vector3 bodySize, BaseBullet bullet)
	{
		GameObject unit = Make (name, parent, Vector3.zero);
		// Body is raised by bodySize.y / 2 - 0.5, so its collider's bottom sits at y = -0.5 under
		// the unit. A 4 by 3 by 6 tank gets Body at y = 1, spanning -0.5 to 2.5.
		Transform body = Make ("Body", unit.transform, new Vector3 (0, bodySize.y / 2 - 0.5f, 0), typeof(BoxCollider)).transform;
		body.GetComponent<BoxCollider> ().size = bodySize;
		// The tracks sit on the Body's sides at half its width, x = -2 and 2 for a width of 4.
		Make ("TrackLeft", body, new Vector3 (-bodySize.x / 2, 0, 0));
		Make ("TrackRight", body, new Vector3 (bodySize.x / 2, 0, 0));
		if (bullet != null) {
			// The Cannon is a child of the unit, not of Body, so turning the body leaves the
			// cannon's aim alone. Barrel sits 4 ahead of it.
			GameObject cannon = Make ("Cannon", unit.transform, new Vector3 (0, 2, 0), typeof(Cannon));
			cannon.GetComponent<Cannon> ().bulletPrefab = bullet;
			Make ("Barrel", cannon.transform, new Vector3 (0, 0, 4));
		}
		// Life bar at y = 4 with a canvas holding an Image. The name bar's object is named by
		// nameBar and sits at y = 5, holding the name Text and a hidden selected_display.
		MakeUI ("Image", MakeUI ("Life bar canvas", Make ("Life bar UI", unit.transform, new Vector3 (0, 4, 0)).transform).transform).AddComponent<Image> ();
		Transform nameCanvas = MakeUI ("Name Canvas", Make (nameBar, unit.transform, new Vector3 (0, 5, 0)).transform).transform;
		MakeText ("Text", nameCanvas, "");
		MakeUI ("selected_display", nameCanvas, false);
		Make ("Shield effect", unit.transform, Vector3.zero).SetActive (false);
		return unit;
	}

	static BaseBullet MakeBullet<T> (string name) where T : BaseBullet
	{
		// Each bullet template gets a 0.5 cube collider, the Bullet tag and the Ignore Raycast
		// layer. Register turned off collisions within that layer, so bullets pass through each
		// other. The typed component is returned so cannons can hold it as their bulletPrefab.
		GameObject bullet = Make (name, null, Vector3.zero, typeof(Rigidbody), typeof(BoxCollider), typeof(TrailRenderer), typeof(TrailRendererHelper));
		bullet.GetComponent<BoxCollider> ().size = new Vector3 (0.5f, 0.5f, 0.5f);
		bullet.tag = "Bullet";
		bullet.layer = Physics.IgnoreRaycastLayer;
		T component = bullet.AddComponent<T> ();
		Engine.MakePrefab (bullet);
		return component;
	}
}
