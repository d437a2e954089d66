/*
 * Loads the JSON configuration tables and owns the player object, driving its lifecycle. OnAwake
 * must run before OnStart and OnUpdate. OnAwake sets the config root, loads every table, refreshes
 * colours after the tables are in, and builds the player from storage. OnStart then starts the
 * player and registers it with GameGlobal.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

    /// <summary>
    /// 数据管理器，加载各种配置数据
    /// </summary>
    public class DataManager : ManagerBase
    {
        #region ---------- 成员变量 ----------
        private static DataManager _ins = null;
        private string mCfgRootPath = null;
        private dPlayer mPlayer;

        private const string STORAGE_NAME = "hoopPlayerData";
        #endregion


        #region ---------- 构造函数 ----------
        public DataManager()
        {
        }
        #endregion


        #region ---------- 成员函数 ----------
        public static DataManager GetInstance()
        {
            if (_ins == null)
            {
                _ins = new DataManager();
            }
            return _ins;
        }

         public override void OnAwake()
        {
            // Must be set before LoadAllConfigs, because LoadCfg prepends it to each table name.
            this.mCfgRootPath = "Datas/Json/";
            this.LoadAllConfigs();
            GameGlobal.RefreshColorCfg();
            
            // Player data is read and written through the storage named STORAGE_NAME.
            Storage<dPlayerInner> aGlobalStorage = new Storage<dPlayerInner>(STORAGE_NAME);
            this.mPlayer = new dPlayer(aGlobalStorage);
            this.mPlayer.OnAwake();
        }
        public override void OnStart() {
            this.mPlayer.OnStart();
            GameGlobal.SetPlayer(this.mPlayer);
        }
        public override void OnUpdate(float dt) {
            // Guards calls made before OnAwake has created the player.
            if (this.mPlayer != null) {
                this.mPlayer.OnUpdate(dt);
            }
        }

        private String GetFullFileName(String fileName)
        {
            return this.mCfgRootPath + fileName;
        }

        /// <summary>
        /// Returns every row of one table; for example, "Level" is read from Datas/Json/Level
        /// through ConfigLoader.
        /// </summary>
        public List<T> LoadCfg<T>(String fileName)
        {
            fileName = this.GetFullFileName(fileName);
            ConfigLoader<T> aLoader = new ConfigLoader<T>();
            aLoader.LoadFromJsonFile(fileName);
            return aLoader.GetDatas();
        }


        private void LoadAllConfigs()
        {
            CfgDataConst.Load(this.LoadCfg<CfgDataConst>("Const"));
            CfgDataLangText.Load(this.LoadCfg<CfgDataLangText>("LangText"));
            CfgDataLevel.Load(this.LoadCfg<CfgDataLevel>("Level"));
            CfgDataColor.Load(this.LoadCfg<CfgDataColor>("Color"));
            CfgDataSkin.Load(this.LoadCfg<CfgDataSkin>("Skin"));
            CfgDataMission.Load(this.LoadCfg<CfgDataMission>("Mission"));
        }

        public dPlayer GetPlayer() {
            return this.mPlayer;
        }
        #endregion
    }
