/*
 * Runs one mowing-game session as a scene singleton: it builds a 25 by 25 field of grass objects
 * on a floor, keeps pools of visual effects, turns cut grass into coins, and moves the player on
 * to the next field or a boss field. InitMgr must run first; it loads the floor, the shooter, the
 * optional mower and the effect pools, builds the first field, and only then sets IsCanUpdate so
 * that Update starts driving the shooter and mower. In the laser sweep, cut grass leaves GrassRoot
 * for DeathGrass, and the checks that end a field test GrassRoot's child count; an emptied field
 * leads through UpGround2Creat to NormalPF, which replaces the floor and calls CreatGrass. The
 * three skills run on ProcessFunction timers and share IsCanUpdate, SkillExcute and the
 * Skill00xExcuteCount counters, which count cleared fields and hold -1 while a skill is idle.
 */
using System.Collections.Generic;
using UnityEngine;
using Qarth;
using DG.Tweening;
using SydaTia.Game;
using System;

namespace SydaTia.Game
{
    /// <summary>
    /// Reached through TMonoSingleton&lt;GameCtrl&gt;.S; several lambdas below call back into the
    /// instance that way rather than through this.
    /// </summary>
    public class GameCtrl : TMonoSingleton<GameCtrl>
    {

        /// <summary>
        /// Mission ids whose field sends a MissionNum analytics event when CreatGrass builds it:
        /// every id from 0 to 15, then every fifth id up to 50.
        /// </summary>
        public List<int> MissionPointCheck = new List<int>
        {
            0,1,2,3,4,5,6,7,8,9,10,11,12,13,14,15,20,25,30,35,40,45,50
        };

        /// <summary>
        /// Emptied, with each entry turned off, when Skill003's timer ends.
        /// </summary>
        public List<GameObject> Skill003EffectInUse = new List<GameObject>();

        /// <summary>
        /// Skill durations; Skill001 passes index 0, which is 30, to its ProcessFunction.
        /// </summary>
        public List<int> SkillCDList = new List<int> { 30, 38, 30 };

        public Vector2 Size = new Vector2(7, 7);

        public string GrassModelID;

        /// <summary>
        /// Set to 1 in InitMgr when the saved double-cut flag is on, and 0 otherwise.
        /// </summary>
        private int IsDouble = 0;

        /// <summary>
        /// Row id looked up in TDBoxValueTable when a box pays out in GetBox; that row's multiple
        /// scales the box value.
        /// </summary>
        public int BoxValueIndex = 0;

        public float SkinAdd = 0f;

        /// <summary>
        /// Row for the current mission, read as the saved mission number plus one; InitMgr,
        /// ChangeFloor and CreatGrass reload it.
        /// </summary>
        public TDMission TDMission;

        /// <summary>
        /// Parent of the current field's grass; its child count is what the clear checks in Update
        /// and the boss timer test.
        /// </summary>
        public GameObject GrassRoot;

        /// <summary>
        /// Holder for grass cut on the current field; it is destroyed along with the floor on every
        /// rebuild.
        /// </summary>
        public GameObject DeathGrass;

        /// <summary>
        /// Each Root and List pair below is an effect pool: the list holds every instance, the root
        /// holds those not in use, and the Get methods hand out the first inactive one or grow the
        /// pool.
        /// </summary>
        public GameObject GrassEffectRoot;

        public List<GameObject> GrassEffectList = new List<GameObject>();

        public GameObject CoinShowEffectRoot;

        public List<GameObject> CoinShowEffectList = new List<GameObject>();

        public GameObject HitEffectRoot;

        public List<GameObject> HitEffectList = new List<GameObject>();

        public GameObject CoinEffectRoot;

        public List<GameObject> CoinEffectList = new List<GameObject>();

        public GameObject TapEffectRoot;

        public List<GameObject> TapEffectList = new List<GameObject>();

        /// <summary>
        /// Pool of Skill003 markers; a marker is parented under a grass object while shown and
        /// comes back here when that grass is cut or the field is reset.
        /// </summary>
        public GameObject GrassSkill003Root;

        public List<GameObject> GrassSkill003RootList = new List<GameObject>();

        public NewGamingPanel GamingPanel;

        public GameObject Floor;

        public GameObject WaterRoot;

        public GameObject Camera;

        public string CutVideo;

        /// <summary>
        /// CoinRain effect, hidden right after it is loaded and again when Skill003 ends.
        /// </summary>
        [HideInInspector]
        private GameObject Skill002Effect;

        public int Skill1 = 0; //使用技能1
        public int Skill2 = 0; //使用技能2
        public int Skill3 = 0; //使用技能3

        /// <summary>
        /// Extra coin multiplier added to SkinAdd in AddCoin; Skill003 holds it at 2 while running
        /// and sets it back to 0 at the end.
        /// </summary>
        public float AddPer = 0;

        /// <summary>
        /// True while the laser skill runs; NormalPF will not restart the mower while it is set.
        /// </summary>
        public bool SkillExcute = false;

        /// <summary>
        /// Number of grass objects made by the last CreatGrass, 625 for a full field.
        /// </summary>
        public int Count = 0;

        public Shooter MainShooter;

        public Car LawnMower;

        /// <summary>
        /// Gates Update; it is cleared during field transitions, laser sweeps and tutorial panels,
        /// and set again when they finish.
        /// </summary>
        public bool IsCanUpdate = false;

        ProcessFunction CheckBoxPF;

        private Ray ray;

        private RaycastHit hit;

        /// <summary>
        /// Countdowns for the laser sweep's effects: a grass burst on every third hit and a flying
        /// coin on every fifteenth. Both start at 0, so the first hit shows both.
        /// </summary>
        private int EffectCountLimit;

        private int EffectCoinLimit;

        /// <summary>
        /// Time before which TipToLevelUp2Atr stays silent.
        /// </summary>
        private float LastAtrCheckTime;

        public function CheckTapPowerFunc;

        /// <summary>
        /// Boxes collected this session, raised in GetBox.
        /// </summary>
        public int BoxCount;

        /// <summary>
        /// Mission number, counted from one, at or after which CreatGrass places a box; it moves 3
        /// to 5 missions ahead each time one is placed.
        /// </summary>
        private int NextBoxCount;

        private GameObject BoxModel;

        public IsOpenBox BoxState;

        private GameObject Skill003Root;

        public string FloorTexName;

        public int CurGrassStrength;

        public GameObject CarPoint;

        /// <summary>
        /// Set while a collected box flies to the UI, so that more hits in the same sweep do not
        /// collect it twice.
        /// </summary>
        private bool IsBoxing;

        /// <summary>
        /// True while the current field is a boss field; AddCoin doubles coins then and CreatGrass
        /// adds the _Boss suffix to the grass prefab.
        /// </summary>
        public bool IsBossLevel;

        /// <summary>
        /// Timer for a boss field; cleared when the boss field is cut down before it ends.
        /// </summary>
        public ProcessFunction BossPF;

        /// <summary>
        /// Time the laser sound last played.
        /// </summary>
        private float LastTime;

        /// <summary>
        /// Fields cleared since the skill started; -1 means the skill is not running. Skill002
        /// stops when its count reaches 2.
        /// </summary>
        private int Skill001ExcuteCount;

        private int Skill002ExcuteCount;

        private int Skill003ExcuteCount;

        /// <summary>
        /// Skill002PF runs every frame for the whole laser skill; Skill002PFSub is one sweep across
        /// the field, and a new sweep starts only after the last one has finished.
        /// </summary>
        private ProcessFunction Skill001PF;

        private ProcessFunction Skill002PF;

        private ProcessFunction Skill002PFSub;

        private ProcessFunction Skill003PF;

        private Ray Skill002Ray;

        /// <summary>
        /// True while laser sweeps continue; Skill001 then updates the shooter itself, because a
        /// sweep turns IsCanUpdate off and so stops Update.
        /// </summary>
        private bool isSkill003;

        /// <summary>
        /// The two laser models; Lazer swings through ±63 degrees and Lazer1, which casts the hit
        /// ray, through ±30.
        /// </summary>
        private GameObject Lazer;

        private GameObject Lazer1;

        private bool IsCanMusic = true;

        /// <summary>
        /// Upper bound for the stored shooter count in InitShooterCount.
        /// </summary>
        private int MaxShooterCount = 250;

        /// <summary>
        /// Returns true with a chance just under Target percent: Random.Range with the int bounds 1
        /// and 101 yields 1 to 100, and the roll must be below Target, so Target 30 succeeds on
        /// rolls 1 to 29, which is 29 in 100.
        /// </summary>
        public bool IsBoom(float Target)
        {
            bool flag = false;
            float Rate = UnityEngine.Random.Range(1, 101);
            if (Rate < Target)
            {
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// Sets up a session, and the order matters. Table data and the panel come first; the
        /// shooter and floor must exist before CreatGrass, which parents GrassRoot under Floor and
        /// calls MainShooter.InitAutoShooter; and the Skill003 pool must exist before CreatGrass
        /// can draw from it. IsCanUpdate turns on only at the end, so Update never runs against a
        /// half-built scene.
        /// </summary>
        public void InitMgr()
        {
            CurGrassStrength = TDGroundTable.GetData(DataClassHandler<GameData>.data.GetGroundLv()).strength;
            FloorTexName = TDGroundTable.GetData(DataClassHandler<GameData>.data.GetGroundLv()).ground;
            if (FloorTexName == null)
                Log.e("FloorTexName == null");
            GamingPanel = TMonoSingleton<UIMgr>.S.FindPanel(UIID.GamingPanel) as NewGamingPanel;
            if (GamingPanel == null)
                Log.e("GamingPanel == null");
            // Adds 3 to 5 to whatever NextBoxCount held, since the int Range excludes 6; this sets
            // the mission at which the first box appears.
            NextBoxCount += UnityEngine.Random.Range(3, 6);
            IsCanMusic = true;
            SkillExcute = false;
            IsCanUpdate = false;
            isSkill003 = false;
            AddPer = 0f;
            Skill1 = 0;
            Skill2 = 0;
            Skill3 = 0;
            // IsDouble ends as 1 only when the saved double-cut flag is on.
            IsDouble = 0;
            if(DataClassHandler<GameData>.data.GetDoubleCut())
            IsDouble = 1;
            // -1 marks all three skills idle for the counters that NormalPF and BaoXiangPF raise.
            Skill001ExcuteCount = -1;
            Skill002ExcuteCount = -1;
            Skill003ExcuteCount = -1;
            TDMission = TDMissionTable.GetData(DataClassHandler<GameData>.data.GetCurMissionNum() + 1);
            if (TDMission == null) {
                Log.e("TDMission == null");
            }
            // The shooter is shared with the panel, so GamingPanel has to be found before this
            // point.
            MainShooter = new Shooter(DataClassHandler<GameData>.data.m_WeaponId, "WeapenRoot", new Vector3(0, 0.5f, -8.5f), true, false);
            GamingPanel.MainShooter = MainShooter;
            WaterRoot = UnityEngine.Object.Instantiate(Resources.Load("LPWaterFoam1")) as GameObject;
            WaterRoot.transform.position = new Vector3(0, -0.65f, 22.9f);
            WaterRoot.transform.localRotation = Quaternion.Euler(new Vector3(90, 45, 0));
            WaterRoot.transform.localScale = new Vector3(7f, 7f, 8);
            CarPoint = UnityExtensions.LoadRes("CarPoint");
            CarPoint.transform.position = Vector3.zero;
            CarPoint.transform.localRotation = Quaternion.Euler(new Vector3(0, -90, 0));
            CarPoint.transform.localScale = Vector3.one;
            Floor = UnityExtensions.LoadRes("Floor");
            Floor.transform.position = new Vector3(0, -1.5f, 0);
            Floor.transform.localRotation = Quaternion.Euler(new Vector3(0, -45, 0));
            Floor.transform.localScale = new Vector3(8, 3, 8);
            Texture FloorTex = UnityExtensions.LoadTextureRes(FloorTexName);

            if (FloorTex == null)
                Log.e("FloorTex == null");

            var mat = new Material(Shader.Find("Standard"));

            if (mat == null)
                Log.e("FloorMat == null");
            
            // The ground texture goes onto the first material of the floor's second child.
            Floor.transform.GetChild(1).gameObject.GetComponent<Renderer>().materials[0].SetTexture("_MainTex", FloorTex);
            // The mower exists only past ground level 1 or once automatic fire is unlocked;
            // otherwise LawnMower stays null, and the code below checks for that throughout.
            if (DataClassHandler<GameData>.data.GroundLv > 1 || DataClassHandler<GameData>.data.fireAutomaticData.IsUnlock)
            {
                LawnMower = new Car("LawnMower_001", 1, new Vector3(-6.479f, 0, -0.879f), new Vector3(0, 45, 0));
                int id = DataClassHandler<GameData>.data.mowerData.usingId;
                TDMower currentMower = TDMowerTable.GetData(id);
                if (currentMower == null)
                {
                    Log.e("TDMower报错");
                }
                string texID = currentMower.texid;
                SetCarTexture(texID);
            }
            Camera= UnityExtensions.LoadRes("CameraRoot");
            if (DataClassHandler<GameData>.data.skinData.GetSkinLvlData(DataClassHandler<GameData>.data.skinData.usingId) == null)
            {
                Log.e("PlayerInfoMgr.data.skinData.GetSkinLvlData(PlayerInfoMgr.data.skinData.usingId).lvl == null");
            }
            // SkinAdd is 1 plus 0.1 per skin level; for example, level 3 gives 1.3. CreatGrass
            // sets it again for each new field.
            SkinAdd = DataClassHandler<GameData>.data.skinData.GetSkinLvlData(DataClassHandler<GameData>.data.skinData.usingId).lvl * 0.1f + 1;
            GrassSkill003Root = new GameObject();
            GrassSkill003Root.name = "GrassSkill003Root";
            // Prefills 35 Skill003 markers; a full field asks for 31 of them, one on every 20th of
            // 625 cells, so a first field fits without growing the pool.
            for (int i = 0; i < 35; i++)
            {
                GameObject obj = UnityExtensions.LoadRes("Skill003GrassEffect");
                GrassSkill003RootList.Add(obj);
                obj.transform.SetParent(GrassSkill003Root.transform);
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
                obj.SetActive(false);
            }
            // Builds the first field; true lets it carry Skill003 markers.
            CreatGrass(true);
            Skill002Effect = UnityExtensions.LoadRes("CoinRain");
            Skill002Effect.SetActive(false);
            CoinShowEffectRoot = new GameObject();
            CoinShowEffectRoot.name = "CoinShowEffectRoot";
            GrassEffectRoot = new GameObject();
            GrassEffectRoot.name = "GrassEffectRoot";
            HitEffectRoot = new GameObject();
            HitEffectRoot.name = "HitEffectRoot";
            CoinEffectRoot = new GameObject();
            CoinEffectRoot.name = "CoinEffectRoot";
            TapEffectRoot = new GameObject();
            TapEffectRoot.name = "TapEffectRoot";
            // Prefills 50 instances in each of the five other effect pools; they grow on demand in
            // the Get methods.
            for (int i = 0; i < 50; i++)
            {
                GameObject ShowEffect = UnityEngine.Object.Instantiate(Resources.Load("CoinShow")) as GameObject;
                CoinShowEffectList.Add(ShowEffect);
                ShowEffect.transform.SetParent(CoinShowEffectRoot.transform);
                ShowEffect.transform.localPosition = Vector3.zero;
                ShowEffect.transform.localRotation = Quaternion.Euler(Vector3.zero);
                ShowEffect.SetActive(false);

                GameObject GrassEffect = UnityExtensions.LoadRes("EffectRoot");
                GrassEffectList.Add(GrassEffect);
                GrassEffect.transform.SetParent(GrassEffectRoot.transform);
                GrassEffect.transform.localPosition = Vector3.zero;
                GrassEffect.transform.localRotation = Quaternion.Euler(Vector3.zero);
                GrassEffect.SetActive(false);

                GameObject HiteffectObj = UnityExtensions.LoadRes("HitCrit");
                HitEffectList.Add(HiteffectObj);
                HiteffectObj.transform.SetParent(HitEffectRoot.transform);
                HiteffectObj.transform.localPosition = Vector3.zero;
                HiteffectObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
                HiteffectObj.SetActive(false);

                GameObject CoinEffect = UnityExtensions.LoadRes("Coin2");
                CoinEffectList.Add(CoinEffect);
                CoinEffect.transform.SetParent(CoinEffectRoot.transform);
                CoinEffect.transform.localPosition = Vector3.zero;
                CoinEffect.transform.localRotation = Quaternion.Euler(Vector3.zero);
                CoinEffect.SetActive(false);

                GameObject TapEffect = UnityExtensions.LoadRes("TapEffect");
                TapEffectList.Add(TapEffect);
                TapEffect.transform.SetParent(TapEffectRoot.transform);
                TapEffect.transform.localPosition = Vector3.zero;
                TapEffect.transform.localRotation = Quaternion.Euler(Vector3.zero);
                TapEffect.SetActive(false);
            }
            // Only now may Update drive the shooter and mower.
            IsCanUpdate = true;
        }

        public string GetMainShooterSpeed()
        {
            return MainShooter.ShootSpeed.ToString();
        }

        /// <summary>
        /// Returns an inactive grass burst, making one when all are busy, and turns on the child
        /// chosen by the ground table's effectIndex so the burst matches the current ground. The
        /// caller activates it, and the laser code later turns off all its children before
        /// returning it.
        /// </summary>
        public GameObject GetGrassEffect()
        {
            GameObject retObj = null;
            if (GrassEffectList.Count > 0)
            {
                // Find yields the first instance that is off in the hierarchy, or null, in which
                // case a new one is made below and kept in the pool.
                retObj = GrassEffectList.Find(obj => !obj.activeInHierarchy);
            }
            if (retObj == null)
            {
                retObj = UnityExtensions.LoadRes("EffectRoot");
                GrassEffectList.Add(retObj);
                retObj.transform.SetParent(GrassEffectRoot.transform);
                retObj.transform.localPosition = Vector3.zero;
                retObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            }
            retObj.transform.GetChild(TDGroundTable.GetData(DataClassHandler<GameData>.data.GetGroundLv()).effectIndex).gameObject.SetActive(true);
            return retObj;
        }

        /// <summary>
        /// Works like the other pools but skips null entries: markers parented under grass are
        /// destroyed with the old floor, and Unity then compares them equal to null.
        /// </summary>
        public GameObject GetSkill003GrassEffect()
        {
            GameObject retObj = null;
            if (GrassSkill003RootList.Count > 0)
            {
                retObj = GrassSkill003RootList.Find(obj => obj != null && !obj.activeInHierarchy);
            }
            if (retObj == null)
            {
                retObj = UnityExtensions.LoadRes("Skill003GrassEffect");
                GrassSkill003RootList.Add(retObj);
                retObj.transform.SetParent(GrassSkill003Root.transform);
                retObj.transform.localPosition = Vector3.zero;
                retObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            }
            return retObj;
        }

        /// <summary>
        /// Coin-show pool; when all are busy a new instance is made straight from Resources.
        /// </summary>
        public GameObject GetCoinShowEffect()
        {
            GameObject retObj = null;
            if (CoinShowEffectList.Count > 0)
            {
                retObj = CoinShowEffectList.Find(obj => !obj.activeInHierarchy);
            }
            if (retObj == null)
            {
                retObj = UnityEngine.Object.Instantiate(Resources.Load("CoinShow")) as GameObject;
                CoinShowEffectList.Add(retObj);
                retObj.transform.SetParent(CoinShowEffectRoot.transform);
                retObj.transform.localPosition = Vector3.zero;
                retObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            }
            return retObj;
        }

        /// <summary>
        /// True when GrassRoot has at least 500 children, which is 80 percent of the 625 cells a
        /// field starts with; a placed box model also counts as a child.
        /// </summary>
        public bool IsOverEightyPerCent()
        {
            bool ret = false;

            if (GrassRoot != null && GrassRoot.transform.childCount >= 25 * 25 * 0.80f)
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Pool of hit effects, handed out and grown the same way as the other pools.
        /// </summary>
        public GameObject GetHitEffect()
        {
            GameObject retObj = null;
            if (HitEffectList.Count > 0)
            {
                retObj = HitEffectList.Find(obj => !obj.activeInHierarchy);
            }
            if (retObj == null)
            {
                retObj = UnityExtensions.LoadRes("HitCrit");
                HitEffectList.Add(retObj);
                retObj.transform.SetParent(HitEffectRoot.transform);
                retObj.transform.localPosition = Vector3.zero;
                retObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            }
            return retObj;
        }

        /// <summary>
        /// Pool of coin effects; AddCoin takes one per paid hit while AddPer is non-zero.
        /// </summary>
        public GameObject GetCoinEffect()
        {
            GameObject retObj = null;
            if (CoinEffectList.Count > 0)
            {
                retObj = CoinEffectList.Find(obj => !obj.activeInHierarchy);
            }
            if (retObj == null)
            {
                retObj = UnityExtensions.LoadRes("Coin2");
                CoinEffectList.Add(retObj);
                retObj.transform.SetParent(CoinEffectRoot.transform);
                retObj.transform.localPosition = Vector3.zero;
                retObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            }
            return retObj;
        }

        /// <summary>
        /// Coin value of one box unit: ground base value times the grass value level's value times
        /// the automatic fire strength, divided last by the ground's strength. GetBox multiplies
        /// the result by 25 and by the box table multiple.
        /// </summary>
        public BigInteger GetBaseCoin()
        {
            BigInteger baseValue = new BigInteger(TDGroundTable.GetData(DataClassHandler<GameData>.data.GetGroundLv()).baseValue);

            BigInteger grassValue = new BigInteger(TDValueTable.GetData(DataClassHandler<GameData>.data.grassvalueData.GrassValueLv).value);
            
            BigInteger autoStrength = new BigInteger(TDAutoStrengthTable.GetData(DataClassHandler<GameData>.data.fireAutomaticData.FireAutoLv).strength);

            BigInteger groundStrength = new BigInteger(TDGroundTable.GetData(DataClassHandler<GameData>.data.GetGroundLv()).strength);

            return baseValue * grassValue * autoStrength / groundStrength;
        }

        /// <summary>
        /// Rebuilds the field with the current floor texture, without reloading table data or the
        /// mission; the new floor rises from y -4.5 to -1.5, and only when that ends are the mower
        /// and Update resumed.
        /// </summary>
        public void ChangeGrass(int id)
        {
            if (LawnMower != null)
            {
                LawnMower.Init();
            }
            DestroyObj(Floor);
            DestroyObj(DeathGrass);
            Floor = UnityExtensions.LoadRes("Floor");
            // S is the sunken start and E the resting height; the floor is placed at S, and the
            // ProcessFunction below lerps it up to E.
            Vector3 S = new Vector3(0, -4.5f, 0);
            Vector3 E = new Vector3(0, -1.5f, 0);
            Floor.transform.localPosition = E;
            Floor.transform.localRotation = Quaternion.Euler(new Vector3(0, -45, 0));
            Floor.transform.localScale = new Vector3(9, 3, 9);
            Floor.transform.localPosition = S;
            Texture FloorTex = UnityExtensions.LoadTextureRes(FloorTexName);
            var mat = new Material(Shader.Find("Standard"));
            Destroy(mat);
            Floor.transform.GetChild(1).gameObject.GetComponent<Renderer>().materials[0].SetTexture("_MainTex", FloorTex);
            CreatGrass(true);

            new ProcessFunction(0.0f, 0.0f, 1.0f, 1.0f, (a) =>
            {
                Floor.transform.localPosition = Vector3.Lerp(S, E, a);
            }, () =>
            {
                if (LawnMower != null)
                {
                    LawnMower.Start();
                }
                IsCanUpdate = true;

            });

        }
        /// <summary>
        /// Starts the current ground over: resets the mission number, reloads strength and texture
        /// for the ground level, returns Skill003 markers to their pool and rebuilds. After the
        /// rise it resumes Update, unless the player has no mower on mission 2 of ground 1 or on
        /// any later ground; then Update stays off and Floor2CreatPanel opens.
        /// </summary>
        public void ChangeFloor(int Floorid)
        {
            DataClassHandler<GameData>.data.InitCurMissionNum();
            TDMission = TDMissionTable.GetData(DataClassHandler<GameData>.data.GetCurMissionNum()+1);
            if (LawnMower != null)
            {
                LawnMower.Init();
            }
            CurGrassStrength = TDGroundTable.GetData(DataClassHandler<GameData>.data.GetGroundLv()).strength;
            FloorTexName = TDGroundTable.GetData(DataClassHandler<GameData>.data.GetGroundLv()).ground;
            string GrassName = TDGroundTable.GetData(DataClassHandler<GameData>.data.GetGroundLv()).grassID;
            // After RemoveAt, i steps back so the element that moves into slot i is seen next.
            for (int i = 0; i < GrassSkill003RootList.Count; i++)
            {
                if (GrassSkill003RootList[i] == null)
                {
                    GrassSkill003RootList.RemoveAt(i--);
                    continue;
                }
                // Markers are sent back to the pool root before the floor holding their grass is
                // destroyed.
                GrassSkill003RootList[i].SetActive(false);
                GrassSkill003RootList[i].transform.SetParent(GrassSkill003Root.transform);
            }
            DestroyObj(Floor);
            DestroyObj(DeathGrass);
            Floor = UnityExtensions.LoadRes("Floor");
            Vector3 S = new Vector3(0, -4.5f, 0);
            Vector3 E = new Vector3(0, -1.5f, 0);
            Floor.transform.localPosition = E;
            Floor.transform.localRotation = Quaternion.Euler(new Vector3(0, -45, 0));
            Floor.transform.localScale = new Vector3(9, 3, 9);
            Floor.transform.localPosition = S;
            Texture FloorTex = UnityExtensions.LoadTextureRes(FloorTexName);

            if (FloorTex == null)
                Log.e("FloorTex == null");

            var StandardShader = Shader.Find("Standard");

            if (StandardShader == null)
                Log.e("standard == null");

            var FloorMat = new Material(StandardShader);

            if (FloorMat == null)
                Log.e("FloorMat == null");
            Destroy(FloorMat);

            Floor.transform.GetChild(1).gameObject.GetComponent<Renderer>().materials[0].SetTexture("_MainTex", FloorTex);

            CreatGrass(true);

            new ProcessFunction(0.0f, 0.0f, 1.0f, 1.0f, (a) =>
            {
                Floor.transform.localPosition = Vector3.Lerp(S, E, a);
            }, () =>
            {
                if (LawnMower != null)
                {
                    LawnMower.Start();
                }
                IsCanUpdate = true;

                // Check2FloorCreat is the method here that turns IsCanUpdate back on after
                // creating the mower.
                if ((TDMission.id == 2 && DataClassHandler<GameData>.data.GetGroundLv() == 1 && LawnMower == null) || (DataClassHandler<GameData>.data.GetGroundLv() > 1 && LawnMower == null))
                {
                    IsCanUpdate = false;
                    TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.Floor2CreatPanel);
                }
            });
        }

        /// <summary>
        /// Tap effect pool, handed out the same way as the others.
        /// </summary>
        public GameObject GetTapEffect()
        {
            GameObject retObj = null;
            if (TapEffectList.Count > 0)
            {
                retObj = TapEffectList.Find(obj => !obj.activeInHierarchy);
            }
            if (retObj == null)
            {
                retObj = UnityExtensions.LoadRes("TapEffect");
                TapEffectList.Add(retObj);
                retObj.transform.SetParent(CoinEffectRoot.transform);
                retObj.transform.localPosition = Vector3.zero;
                retObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            }
            return retObj;
        }

        /// <summary>
        /// Counts a box opening like a cleared field for running skills, so Skill002 can reach its
        /// limit of 2 here as well, then opens the box panel and records achievement 0.
        /// </summary>
        public void BaoXiangPF()
        {
            if (Skill001ExcuteCount >= 0)
            {
                Skill001ExcuteCount++;
            }
            if (Skill002ExcuteCount >= 0)
            {
                Skill002ExcuteCount++;
            }
            if (Skill003ExcuteCount >= 0)
            {
                Skill003ExcuteCount++;
            }
            TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.BoxShowPanel);
            DataClassHandler<GameData>.data.myAchievementData.AddValue(0);
        }

        /// <summary>
        /// Collects the box: detaches it from GrassRoot so it no longer counts as grass, flies and
        /// shrinks it to a fixed point near the UI, then destroys it and stores its coin value as a
        /// string. IsBoxing stays set until the payout, so repeated calls in that window return at
        /// once.
        /// </summary>
        public void GetBox()
        {
            if (IsBoxing)
            {
                return;
            }
            IsBoxing = true;
            BoxCount++;
            BoxModel.transform.SetParent(null);
            Vector3 S = BoxModel.transform.position;
            Vector3 E = new Vector3(-1.43f, 4.75f, -9.49f);
            Vector3 SS = BoxModel.transform.localScale;
            Vector3 EE = new Vector3(0.22f, 0.23f, 0.22f);
            new ProcessFunction(0.0f, 0.0f, 1.0f, 0.3f, (a) =>
            {
                if (BoxModel != null)
                {
                    BoxModel.transform.position = Vector3.Lerp(S, E, a);
                    BoxModel.transform.localScale = Vector3.Lerp(SS, EE, a);
                }
            }, () =>
            {
                if (BoxModel != null)
                {
                    DestroyObj(BoxModel);
                }
                // Box value is GetBaseCoin times 25 times the multiple of the row at
                // BoxValueIndex; for example, base 40 with multiple 2 gives 2000.
                string boxValue = (GetBaseCoin() * (BigInteger)25 * (BigInteger)TDBoxValueTable.GetData(TMonoSingleton<GameCtrl>.S.BoxValueIndex).multiple).ToString();
                DataClassHandler<GameData>.data.AddBoxCountList(boxValue);
                IsBoxing = false;
            });
        }

        /// <summary>
        /// Moves to the next field. A boss field stops skills and opens the boss panel without
        /// counting a mission; a normal field counts the mission and raises the counters of running
        /// skills. Both then reclaim Skill003 markers, replace the floor, build grass and raise the
        /// floor. Func is only called on boss fields, where UpGround2Creat always passes one.
        /// </summary>
        public void NormalPF(function Func = null)
        {
            if (IsBossLevel)
            {
                StopSkill();
                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.PrimePanel);
            }
            else
            {
                PlayerInfoMgr.AddMissionNumber();
                DataClassHandler<GameData>.data.myAchievementData.AddValue(0);
                if (Skill001ExcuteCount >= 0)
                {
                    Skill001ExcuteCount++;
                }
                if (Skill002ExcuteCount >= 0)
                {
                    Skill002ExcuteCount++;
                }
                if (Skill003ExcuteCount >= 0)
                {
                    Skill003ExcuteCount++;
                }
            }
            // Markers still under grass are sent back to the pool root; the list is then rebuilt
            // from the root's children, which drops markers lost with earlier floors.
            for (int i = 0; i < GrassSkill003RootList.Count; i++)
            {
                if (GrassSkill003RootList[i] != null && GrassSkill003RootList[i].transform.parent != GrassSkill003Root.transform)
                {
                    GrassSkill003RootList[i].transform.SetParent(GrassSkill003Root.transform);
                    GrassSkill003RootList[i].SetActive(false);
                }
            }
            GrassSkill003RootList = new List<GameObject>();
            for (int i = 0; i < GrassSkill003Root.transform.childCount; i++)
            {
                GrassSkill003RootList.Add(GrassSkill003Root.transform.GetChild(i).gameObject);
            }
            DestroyObj(Floor);
            DestroyObj(DeathGrass);
            Floor = UnityExtensions.LoadRes("Floor");
            Vector3 S = new Vector3(0, -4.5f, 0);
            Vector3 E = new Vector3(0, -1.5f, 0);
            Floor.transform.localPosition = E;
            Floor.transform.localRotation = Quaternion.Euler(new Vector3(0, -45, 0));
            Floor.transform.localScale = new Vector3(9, 3, 9);
            Floor.transform.localPosition = S;
            Texture FloorTex = UnityExtensions.LoadTextureRes(FloorTexName);

            if (FloorTex == null)
                Log.e("FloorTex == null");

            var StandardShader = Shader.Find("Standard");

            if (StandardShader == null)
                Log.e("standard == null");

            var FloorMat = new Material(StandardShader);

            if (FloorMat == null)
                Log.e("FloorMat == null");
            Destroy(FloorMat);

            Floor.transform.GetChild(1).gameObject.GetComponent<Renderer>().materials[0].SetTexture("_MainTex", FloorTex);

            CreatGrass(true);

            new ProcessFunction(0.0f, 0.0f, 1.0f, 1.0f, (a) =>
            {
                Floor.transform.localPosition = Vector3.Lerp(S, E, a);
            }, () =>
            {
                // The ground number is added only once the rise completes.
                DataClassHandler<GameData>.data.AddGroundNum();
                // The mower restarts only when no skill is holding it paused.
                if (LawnMower != null && !SkillExcute && Skill1 == 0 && Skill2 == 0)
                {
                    LawnMower.Init();
                    LawnMower.Start();
                }
                if (IsBossLevel)
                {
                    Func();
                }
                else
                {
                    IsCanUpdate = true;
                    if ((TDMission.id == 2 && DataClassHandler<GameData>.data.GetGroundLv() == 1 && LawnMower == null) || (DataClassHandler<GameData>.data.GetGroundLv() > 1 && LawnMower == null))
                    {
                        IsCanUpdate = false;
                        TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.Floor2CreatPanel);
                    }
                }
            });
        }

        /// <summary>
        /// Advances past a cleared field. Without flag it acts only while Update is enabled, which
        /// stops Update from calling it again during a transition; skill and boss code pass true.
        /// Fields where curFloor % 5 == 1, other than floor 1, are boss fields.
        /// </summary>
        public void UpGround2Creat(bool flag = false)
        {
            if (!flag && !IsCanUpdate)
            {
                return;
            }
            IsCanUpdate = false;
            int curFloor = DataClassHandler<GameData>.data.BoxData.GetCurFloor();
            if (curFloor == 2 && !DataClassHandler<GameData>.data.fireManualData.IsUnlock)
            {
                DataClassHandler<GameData>.data.fireManualData.SetUnlock();
            }
            // Example: floor 11 gives 11 % 5 == 1, so it is a boss field; floor 12 is not.
            if (curFloor != 1 && curFloor % 5 == 1)
            {
                IsBossLevel = true;
                // NormalPF calls this lambda after the boss floor has risen; it starts a 15.5 boss
                // timer that drives shooter and mower itself.
                NormalPF(() =>
                {
                    IsCanUpdate = false;
                    BossPF = new ProcessFunction(0.0f, 0.0f, 1.0f, 15.5f, (a) =>
                    {
                        IsBossLevel = true;
                        MainShooter.UpdateCheck(IsBossLevel);
                        if (LawnMower != null)
                        {
                            LawnMower.UpdateCheck();
                        }
                        // Clearing all grass before the timer ends advances at once and stops the
                        // timer.
                        if (GrassRoot.transform.childCount <= 0)
                        {
                            DataClassHandler<GameData>.data.BoxData.AddFloor();
                            // The next floor is not a boss floor, so this call takes the else
                            // branch, which clears IsBossLevel without adding a floor again, since
                            // AddFloor already ran just above.
                            UpGround2Creat(true);
                            PrimePanel primePanel = TMonoSingleton<UIMgr>.S.FindPanel(UIID.PrimePanel) as PrimePanel;
                            if (primePanel != null)
                            {
                                TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(UIID.PrimePanel);
                            }
                            BossPF.StopUpdatef();
                            BossPF = null;
                        }
                    }, () =>
                    {
                        // When time runs out the boss field is left uncleared and play still moves
                        // on.
                        DataClassHandler<GameData>.data.BoxData.AddFloor();
                        UpGround2Creat(true);
                        TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(UIID.PrimePanel);
                    });
                });
            }
            else
            {
                // After a boss field the boss code has already added the floor, so only the flag
                // is reset.
                if (IsBossLevel)
                {
                    IsBossLevel = false;
                }
                else
                {
                    DataClassHandler<GameData>.data.BoxData.AddFloor();
                }
                NormalPF();
            }
        }

        /// <summary>
        /// Runs only while IsCanUpdate is set. Besides driving the shooter and mower, it handles
        /// the opening missions: mission 1 on ground 1 advances as soon as its grass is gone, and
        /// the Skill003 and wheel prompts are called every frame until the player has used those
        /// features.
        /// </summary>
        private void Update()
        {
            if (!IsCanUpdate)
            {
                return;
            }

            MainShooter.UpdateCheck();

            if (LawnMower != null)
            {
                LawnMower.UpdateCheck();
            }

            if (TDMission.id == 1 && GrassRoot.transform.childCount <= 0 && TDGroundTable.GetData(DataClassHandler<GameData>.data.GetGroundLv()).iD == 1)
            {
                UpGround2Creat();
            }
            if (TDMission.id >= 8 && DataClassHandler<GameData>.data.GetGroundLv() == 1 && DataClassHandler<GameData>.data.GetSkill003TapTimes() == 0)
            {
                GamingPanel.ShowSkill003Tips();
            }
            if (TDMission.id == 3 && DataClassHandler<GameData>.data.GetGroundLv() == 1 && DataClassHandler<GameData>.data.GetWheelTapTimes() == 0)
            {
                GamingPanel.OpenWeelPanel();
            }
        }

        /// <summary>
        /// Ends Skill001 and Skill002 and resets their flags and counters; Skill003 and its timer
        /// keep running. Skill002PF is stopped with StopKeepUpdate because it was made with the
        /// every-frame form of ProcessFunction.
        /// </summary>
        public void StopSkill()
        {
            if (Skill001PF != null)
            {
                Skill001PF.StopUpdatef();
                Skill001PF = null;
            }
            if (Skill002PF != null)
            {
                Skill002PF.StopKeepUpdate();
                Skill002PF = null;
            }
            if (Skill002PFSub != null)
            {
                Skill002PFSub.StopUpdatef();
                Skill002PFSub = null;
            }
            MainShooter.IsAuto = false;
            MainShooter.OutSpeed = false;
            SkillExcute = false;
            Skill1 = 0; Skill2 = 0;
            Skill001ExcuteCount = -1;
            Skill002ExcuteCount = -1;
            if (Lazer != null)
            {
                DestroyObj(Lazer);
            }
            if (Lazer1 != null)
            {
                DestroyObj(Lazer1);
            }
            if (LawnMower != null)
            {
                LawnMower.Start();
            }
        }

        /// <summary>
        /// Wraps UnityEngine.Object.Destroy.
        /// </summary>
        public void DestroyObj(GameObject obj)
        {
            UnityEngine.Object.Destroy(obj);
        }

        /// <summary>
        /// Requires LawnMower to exist.
        /// </summary>
        public void SetCarTexture(string ID)
        {
            LawnMower.SetTexture(ID);
        }

        /// <summary>
        /// Shows the Tap Power prompt at most once per 5 seconds: LastAtrCheckTime is set 5 seconds
        /// ahead, so a call at time 10 stores 15 and calls before 15 do nothing.
        /// </summary>
        public void TipToLevelUp2Atr()
        {
            if (Time.time - LastAtrCheckTime > 0.00f)
            {
                TSingleton<FloatMessage>.S.ShowMsg("You must upgrade the attribute - 'Tap Power'");
                LastAtrCheckTime = Time.time + 5.0f;
                GamingPanel.ShowTapPowerTips();
                // Hides the tips once they are visible and then clears itself, so it acts once per
                // prompt whenever it is invoked.
                CheckTapPowerFunc = () =>
                {
                    if (GamingPanel.TapPowerTips.gameObject.activeInHierarchy)
                    {
                        GamingPanel.HideTapPowerTips();
                        CheckTapPowerFunc = null;
                    }
                };
            }
        }

        /// <summary>
        /// Creates the mower, unlocks automatic fire when needed and turns Update back on.
        /// </summary>
        public void Check2FloorCreat()
        {
            LawnMower = new Car("LawnMower_001", 1, new Vector3(-6.479f, 0, -0.879f), new Vector3(0, 45, 0));
            if (!DataClassHandler<GameData>.data.fireAutomaticData.IsUnlock)
            {
                DataClassHandler<GameData>.data.fireAutomaticData.SetUnlock();
            }
            IsCanUpdate = true;
        }

        /// <summary>
        /// Builds a new 25 by 25 field under a fresh GrassRoot on the current Floor. It reloads the
        /// mission row, resets the auto shooter, picks the grass prefab from the ground and
        /// mission, and may place a box. With flag set, on a boss field or while Skill003 time
        /// remains, every 20th grass object gets a Skill003 marker.
        /// </summary>
        public void CreatGrass(bool flag = false)
        {
            // SkinAdd is set again on each new field from the skin in use, as in InitMgr.
            SkinAdd = DataClassHandler<GameData>.data.skinData.GetSkinLvlData(DataClassHandler<GameData>.data.skinData.usingId).lvl * 0.1f + 1;
            if (GamingPanel != null)
            {
                GamingPanel.SetAddGold(TDGroundTable.GetData(DataClassHandler<GameData>.data.GetGroundLv()).dsc);
            }
            TDMission = TDMissionTable.GetData(DataClassHandler<GameData>.data.GetCurMissionNum() + 1);
            // The very first field, mission 1 on ground 1, unlocks the three skills and the first
            // attribute.
            if (TDMission.id == 1 && TDGroundTable.GetData(DataClassHandler<GameData>.data.GetGroundLv()).iD == 1)
            {
                DataClassHandler<GameData>.data.GetSkillDataList()[2].SetIsUnlock(); 
                DataClassHandler<GameData>.data.GetSkillDataList()[1].SetIsUnlock();
                DataClassHandler<GameData>.data.GetSkillDataList()[0].SetIsUnlock();
                DataClassHandler<GameData>.data.GetAttributeDataList()[0].SetIsUnlock();
            }
            MainShooter.InitAutoShooter();
            CutVideo = TDGroundTable.GetData(DataClassHandler<GameData>.data.GetGroundLv()).videoIndex;
            if (CutVideo == null)
            {
                Log.e("CutVideo == null");
            }
            if (MissionPointCheck.Contains(TDMission.id))
            {
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("MissionNum", TDMission.id.ToString());
            }

            // The prefab name is grassID, an underscore and pliesNumber, with _Boss appended on
            // boss fields.
            GrassModelID = TDGroundTable.GetData(DataClassHandler<GameData>.data.GetGroundLv()).grassID + "_" + TDMission.pliesNumber;
            if (IsBossLevel)
            {
                GrassModelID = GrassModelID + "_Boss";
            }

            if (GrassModelID == null)
                Log.e("GrassModelID == null");
            Count = 0;
            GrassRoot = new GameObject();
            GrassRoot.name = "GrassRoot";
            GrassRoot.transform.localRotation = Quaternion.Euler(0, 135, 0);
            GrassRoot.transform.SetParent(Floor.transform);
            GrassRoot.transform.localScale = new Vector3(0.216f / 2, 0.3f, 0.216f / 2);
            int size = TDMission.size;
            // Cell spacing shrinks as the mission size grows: size 17 gives 0.5, size 25 gives 0.5
            // - 8 * 0.0176 = 0.3592. It sets both grass positions and collider width.
            float offset = 0.5f - (size - 17) * 0.0176f;
            GrassRoot.transform.localPosition = new Vector3(0.46f, 0.5f, 0.46f);
            
            Vector2 BoxPos = new Vector2();
            // A box appears once the mission number plus one reaches NextBoxCount, and the next
            // threshold is set 3 to 5 missions further; for example, mission 9 with NextBoxCount
            // 10 places a box and moves the threshold to 13, 14 or 15.
            if (DataClassHandler<GameData>.data.GetCurMissionNum() + 1 >= NextBoxCount)
            {
                NextBoxCount = DataClassHandler<GameData>.data.GetCurMissionNum() + 1 + UnityEngine.Random.Range(3, 6);
                // Random.Range with ints excludes the upper bound, so each coordinate is 1 to 25
                // cells.
                BoxPos = new Vector2(UnityEngine.Random.Range(1, 26), UnityEngine.Random.Range(1, 26));
                BoxModel = UnityExtensions.LoadRes("BoxModel");
                if ((int)BoxPos.x != 0 && (int)BoxPos.y != 0)
                {
                    if (BoxModel == null)
                    {
                        Log.e("BoxModel");
                    }
                    if (GrassRoot == null)
                    {
                        Log.e("GrassRoot");
                    }
                    BoxModel.transform.SetParent(GrassRoot.transform);
                    BoxModel.transform.localPosition = new Vector3(BoxPos.x * offset, 0, BoxPos.y * offset);
                    BoxModel.transform.localScale = Vector3.one * 0.8f;
                    BoxModel.transform.localRotation = Quaternion.Euler(new Vector3(0, 45, 0));
                }

            }
            // Idx counts cells from 1 to 625, so Idx % 20 == 0 picks cells 20, 40 and so on up to
            // 620: 31 markers per field.
            int Idx = 0;
            for (int i = 0; i < 25; i++)
            {
                for (int j = 0; j < 25; j++)
                {
                    Idx++;
                    GameObject obj = UnityExtensions.LoadRes(GrassModelID);
                    if ((IsBossLevel && Idx % 20 == 0 && flag)||(DataClassHandler<GameData>.data.GetSkill003DurTime() > 0 && Idx % 20 == 0 && flag))
                    {
                        GameObject skill003Grass = GetSkill003GrassEffect();
                        skill003Grass.SetActive(true);
                        skill003Grass.transform.position = obj.transform.position + Vector3.up * 0.5f;
                        // The marker goes under the grass object's last child, which is where the
                        // laser sweep and NormalPF look for it to return it to the pool.
                        skill003Grass.transform.SetParent(obj.transform.GetChild(obj.transform.childCount - 1).transform);
                    }
                    obj.GetComponent<BoxCollider>().size = new Vector3(offset, 2f, offset);
                    obj.transform.SetParent(GrassRoot.transform);
                    obj.transform.localPosition = new Vector3(i * offset, 0, j * offset);
                    obj.transform.localRotation = Quaternion.Euler(0, 0, 0);
                    Count++;
                }
            }
            // Fresh holder for the grass cut on this field.
            DeathGrass = new GameObject();
            DeathGrass.name = "DeathGrass";
        }

        /// <summary>
        /// Swaps the weapon and shows a Skill effect at the shooter model, destroyed by a
        /// ProcessFunction with a 1.0 argument.
        /// </summary>
        public void ChangeWeapen(int ID)
        {
            MainShooter.ChangeWeapen(ID);
            GameObject Effect = UnityExtensions.LoadRes("Skill");
            Effect.transform.position = MainShooter.m_Model.transform.position;
            new ProcessFunction(1.0f, () =>
                 {
                     DestroyObj(Effect);
                 });
        }

        /// <summary>
        /// Adds one shot per 0.7 of time to the saved count and caps it at 250; for example, time
        /// 10 adds (int)14.28 = 14, so 240 saved becomes 254 and is capped to 250.
        /// </summary>
        public void InitShooterCount(int time)
        {
            int count = DataClassHandler<GameData>.data.CurShooterCount;
            count += (int)(time / 0.7f);
            if (count >= MaxShooterCount)
            {
                count = MaxShooterCount;
            }
            MainShooter.LastCount = count;
            DataClassHandler<GameData>.data.SetShooterCount(count);
        }

        /// <summary>
        /// Pays for num grass units: doubled on boss fields, added as experience, then paid as
        /// coins of baseValue * grassValue * num times the rounded sum AddPer + SkinAdd. A coin
        /// effect shows only while AddPer is non-zero and a position is given.
        /// </summary>
        public void AddCoin(int num, Transform transform = null)
        {
            if (IsBossLevel)
            {
                num *= 2;
            }
            PlayerInfoMgr.AddExp(num);
            if (TMonoSingleton<GameCtrl>.S.AddPer != 0 && transform != null)
            {
                GameObject CoinEffect = TMonoSingleton<GameCtrl>.S.GetCoinEffect();
                CoinEffect.transform.position = transform.position + Vector3.up * 0.5f;
                CoinEffect.transform.SetParent(null);
                CoinEffect.SetActive(true);
                new ProcessFunction(1.0f, () =>
                {
                    CoinEffect.transform.SetParent(TMonoSingleton<GameCtrl>.S.CoinEffectRoot.transform);
                    CoinEffect.SetActive(false);
                });
            }
            BigInteger baseValue = new BigInteger(TDGroundTable.GetData(DataClassHandler<GameData>.data.GetGroundLv()).baseValue);
            BigInteger grassValue = new BigInteger(TDValueTable.GetData(DataClassHandler<GameData>.data.grassvalueData.GrassValueLv).value);
            BigInteger s = baseValue * grassValue * (BigInteger)num;
            // The multiplier passes through ToString("f0"), so it is a whole number: SkinAdd 1.3
            // alone gives 1, and with Skill003's AddPer of 2 it is 3.3, which becomes 3.
            BigInteger A = new BigInteger((AddPer + SkinAdd).ToString("f0"));
            PlayerInfoMgr.AddCoins(s * A);
        }

        /// <summary>
        /// Auto-fire for SkillCDList[0] (30): pauses the mower, sets both fire intervals to 0.15 on
        /// every tick, and on completion turns auto-fire off, restores CDTime to 0.2 and restarts
        /// the mower. Skill001ExcuteCount becomes 0, so field clears start being counted.
        /// </summary>
        public void Skill001()
        {
            DataClassHandler<GameData>.data.myAchievementData.AddValue(1);
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("Skill", "001");
            MainShooter.IsAuto = true;
            Skill001ExcuteCount = 0;
            if (LawnMower != null)
            {
                LawnMower.Init();
            }
            Skill001PF = new ProcessFunction(0.0f, 0.0f, 1.0f, SkillCDList[0], (float a) =>
            {
                Skill1 = 1;
                MainShooter.CDTime = 0.15f;
                MainShooter.TapCDTime = 0.15f;
                MainShooter.OutSpeed = true;
                // During a laser sweep IsCanUpdate is off and Update skips the shooter, so the
                // shooter is updated here instead.
                if (isSkill003)
                {
                    SkillExcute = false;
                    MainShooter.UpdateCheck(false);
                }
            }, () =>
            {
                MainShooter.IsAuto = false;
                // Hands SkillExcute back to the laser skill, which is still running.
                if (isSkill003)
                {
                    SkillExcute = true;
                }
                if (LawnMower != null)
                {
                    LawnMower.Start();
                }
                Skill1 = 0;
                MainShooter.CDTime = 0.2f;
                MainShooter.OutSpeed = false;
            });
        }

        /// <summary>
        /// Laser skill. An every-frame ProcessFunction keeps it alive, and whenever Update is
        /// enabled and no sweep is running it starts a sweep of 6.0 that rotates both lasers across
        /// the field and cuts whatever the ray from Lazer1 meets. Each sweep ends by forcing the
        /// next field through UpGround2Creat(true), and on a normal field NormalPF raises
        /// Skill002ExcuteCount; at 2 the skill ends, so it covers two fields.
        /// </summary>
        public void Skill002()
        {
            DataClassHandler<GameData>.data.myAchievementData.AddValue(1);
            int dir = 1;
            // Rotation 30 gives Lazer a swing of ±63 degrees (30 * 2.1) and Lazer1 a swing of ±30.
            float Rotation = 30f;
            Lazer = UnityEngine.Object.Instantiate(Resources.Load("Lazer")) as GameObject;
            Lazer1 = UnityEngine.Object.Instantiate(Resources.Load("Lazer1")) as GameObject;
            Lazer.transform.localRotation = Quaternion.Euler(0, -Rotation * 2.1f, 0);
            Lazer1.transform.localRotation = Quaternion.Euler(0, -Rotation * 2.1f, 0);
            Skill002ExcuteCount = 0;
            if(LawnMower != null)
            LawnMower.Init();
            dir = 1;
            TMonoSingleton<GameCtrl>.S.SkillExcute = true;
            Skill002PFSub = null;
            Skill002PF = new ProcessFunction(() =>
            {
                // Plays the laser sound at most once per second.
                if (Time.time - LastTime >= 1.0f)
                {
                    TMonoSingleton<AudioMgr>.S.PlaySoundShoot("lazerVideo");
                    LastTime = Time.time;
                }
                if (Skill002ExcuteCount == 2)
                {
                    // The second cleared field has been reached: end the skill, clear its flags
                    // and counter, remove both lasers and restart the mower.
                    TMonoSingleton<GameCtrl>.S.SkillExcute = false;
                    Skill2 = 0;
                    isSkill003 = false;
                    Skill002PF.StopKeepUpdate(); Skill002ExcuteCount = -1; DestroyObj(Lazer); DestroyObj(Lazer1); if
                        (LawnMower != null)
                        LawnMower.Start();
                }
                else
                {
                    Skill2 = 1;
                    isSkill003 = true;
                }

                // IsCanUpdate is off during a floor change, so a new sweep waits until the new
                // field is ready; turning it off here also pauses Update for the length of the
                // sweep.
                if (IsCanUpdate && Skill002PFSub == null)
                {
                    IsCanUpdate = false;
                    Skill002PFSub = new ProcessFunction(0.0f, 0.0f, 1.0f,6.0f, (float i) =>
                    {
                        // dir flips after each sweep, so alternate sweeps run from one side to the
                        // other and back.
                        UnityEngine.Vector3 LazerRotation = UnityEngine.Vector3.Lerp(new Vector3(0, -Rotation * 2.1f * dir, 0), new Vector3(0, Rotation * 2.1f * dir, 0), i);
                        UnityEngine.Vector3 LazerRotation1 = UnityEngine.Vector3.Lerp(new Vector3(0, -Rotation * dir, 0), new Vector3(0, Rotation * dir, 0), i);
                        Lazer.transform.localRotation = Quaternion.Euler(LazerRotation);
                        Lazer1.transform.localRotation = Quaternion.Euler(LazerRotation1);
                        Skill002Ray = new UnityEngine.Ray(Lazer1.transform.position, Lazer1.transform.GetChild(0).transform.position);
                        RaycastHit[] hits;
                        // Hits both grass and boxes within 20 units; a box hit calls GetBox, whose
                        // IsBoxing guard stops the same box being collected twice.
                        hits = Physics.RaycastAll(Skill002Ray, 20.0f, 1 << LayerMask.NameToLayer("Grass") | 1 << LayerMask.NameToLayer("Box"));
                        for (int k = 0; k < hits.Length; k++)
                        {
                            if (hits[k].collider.tag == "Box")
                            {
                                GetBox();
                            }
                            
                            // Coins scale with the hit object's child count.
                            TMonoSingleton<GameCtrl>.S.AddCoin(hits[k].transform.childCount,hits[k].transform);
                            EffectCoinLimit--;
                            if (EffectCoinLimit <= 0)
                            {
                                EffectCoinLimit = 15;
                                // A flying coin moves from the hit to a fixed point near the UI,
                                // then is parked under a pool root and hidden.
                                GameObject Effect = TMonoSingleton<GameCtrl>.S.GetCoinShowEffect();
                                if (Effect != null)
                                {
                                    Effect.SetActive(true);
                                    UnityEngine.Vector3 S = hits[k].transform.position + Vector3.up * 0.5f;
                                    Effect.transform.position = S;
                                    Effect.transform.SetParent(null);
                                    UnityEngine.Vector3 E = new Vector3(-0.38f, 5.82f, -7.55f);
                                    new ProcessFunction(0.0f, 0.0f, 1.0f, 1f, (f) =>
                                    {
                                        Effect.transform.position = UnityEngine.Vector3.Lerp(S, E, f);
                                    }, () =>
                                    {
                                        Effect.transform.SetParent(TMonoSingleton<GameCtrl>.S.GrassEffectRoot.transform);
                                        Effect.SetActive(false);
                                    });
                                }
                            }

                            EffectCountLimit--;
                            if (EffectCountLimit <= 0)
                            {
                                // The grass burst is later reparented, and all its children are
                                // turned off so that GetGrassEffect can enable the right one next
                                // time.
                                GameObject Effect = GetGrassEffect();
                                if (Effect != null)
                                {
                                    Effect.SetActive(true);
                                    Effect.transform.position = hits[k].transform.position + Vector3.up * 0.5f;
                                    Effect.transform.SetParent(null);
                                    new ProcessFunction(1.0f, () =>
                                       {
                                           Effect.transform.SetParent(GrassEffectRoot.transform);
                                           for (int j = 0; j < Effect.transform.childCount; j++)
                                           {
                                               Effect.transform.GetChild(j).gameObject.SetActive(false);
                                           }
                                           Effect.SetActive(false);
                                       });
                                    
                                }
                                EffectCountLimit = 3;
                            }

                            // Cutting: the Skill003 marker under the last child goes back to its
                            // pool, and the grass is hidden and moved to DeathGrass, which lowers
                            // GrassRoot's child count.
                            Transform hitobj = hits[k].transform;
                            if (hitobj != null && hitobj.childCount > 0)
                            {
                                if (hitobj.GetChild(hitobj.childCount - 1).transform.childCount > 0)
                                {
                                    hitobj.GetChild(hitobj.childCount-1).GetChild(0).gameObject.SetActive(false);
                                    hitobj.GetChild(hitobj.childCount-1).GetChild(0).SetParent(GrassSkill003Root.transform);
                                }

                                hitobj.gameObject.SetActive(false);
                                hitobj.SetParent(DeathGrass.transform);
                            }
                            else
                            {
                                Log.e("hitobj==null");
                            }
                        }
                    }, () =>
                    {
                        // Markers left on uncut grass are returned before the next floor change
                        // destroys them.
                        isSkill003 = false;
                        if (GrassRoot != null)
                        {
                            for (int i = 0; i < GrassRoot.transform.childCount; i++)
                            {
                                if (GrassRoot.transform.GetChild(i).childCount > 0)
                                {
                                    int childCount = GrassRoot.transform.GetChild(i).childCount;
                                    if (GrassRoot.transform.GetChild(i).GetChild(childCount - 1).childCount > 0)
                                    {
                                        GrassRoot.transform.GetChild(i).GetChild(childCount - 1).GetChild(0).gameObject.SetActive(false);
                                        GrassRoot.transform.GetChild(i).GetChild(childCount - 1).GetChild(0).SetParent(GrassSkill003Root.transform);
                                    }
                                }
                            }
                        }
                        TMonoSingleton<GameCtrl>.S.UpGround2Creat(true);
                        // Clearing Skill002PFSub lets the every-frame loop start the next sweep
                        // once Update is enabled again.
                        dir = -dir;
                        Skill002PFSub = null;
                    });
                }
            }, 0f);
        }

        /// <summary>
        /// Runs the Skill003 bonus for Time. It does nothing for Time &lt;= 0, stops an earlier
        /// timer first, and unless flag is set rebuilds the current ground through ChangeFloor and
        /// records the use. While it runs AddPer is 2, which AddCoin adds to SkinAdd.
        /// </summary>
        public void Skill003(float Time,bool flag = false)
        {
            if(Time <= 0)
            {
                return;
            }
            if (Skill003PF != null)
            {
                Skill003PF.StopUpdatef();
            }
            if (!flag)
            {
                TMonoSingleton<GameCtrl>.S.ChangeFloor(DataClassHandler<GameData>.data.GetGroundLv());
                DataClassHandler<GameData>.data.myAchievementData.AddValue(1);
            }
            // Skill3 and AddPer are set again on every tick; on completion AddPer returns to 0,
            // Skill003Root is destroyed and CoinRain is hidden.
            Skill003PF = new ProcessFunction(0.0f, 0.0f, 1.0f, Time, (float a) =>
            {
                Skill3 = 1;
                AddPer = 2f;
            }, () =>
            {
                // Skill003EffectInUse is emptied here, at the end of the skill's timer; each pass
                // removes the head of the list until none is left.
                while (Skill003EffectInUse.Count > 0)
                {
                    Skill003EffectInUse[0].SetActive(false);
                    Skill003EffectInUse.RemoveAt(0);
                }
                Skill3 = 0;
                Destroy(Skill003Root);
                Skill002Effect.SetActive(false);
                AddPer = 0;
            });
        }

        /// <summary>
        /// States held in BoxState.
        /// </summary>
        public enum IsOpenBox
        {
            Open = 0,
            Closed = 1,
            ShowUp = 2,
            ing = 3,
        }
    }
}
