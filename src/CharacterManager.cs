/*
 * Prepares pre-cut copies of monster models for the current stage and builds per-encounter
 * characters from them. ModelPreloadSplit reads the stage's monsters from the encounter master
 * data and destroys cached cut sets that are no longer needed. It then loads each missing model,
 * slices it with planes through its mesh bounds using SeveringBlade, and records the pieces, held
 * under a holder beneath `parent`, as a CharacterCutData in _copyDataList. GetCharacterData
 * creates an empty root under `display`, attaches a CharacterTmp and starts PreLoadModel.
 * PreLoadModel waits until GameManager.isInitEnd is false, then copies the cached pieces for that
 * model name under the root, so the preload must have cached that name first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// キャラクターの破壊されたように見せるマネージャ
/// </summary>
public class CharacterManager : Singleton<CharacterManager>
{
    /// <summary>
    /// Slices per axis; the loops in GetSliceData run from 1 while below this value, so 2 gives one
    /// plane per axis at the bounds midpoint. These are floats, so the size divisions are float
    /// divisions.
    /// </summary>
    private const float xDivCount = 2;
    private const float yDivCount = 2;
    private const float zDivCount = 2;

    /// <summary>
    /// モデルを検出するパス
    /// </summary>
    private const string MODEL_DATA_PATH = "Model/";

    /// <summary>
    /// One entry per model name, because ModelPreloadSplit skips names already present. Each
    /// _rootModel is a holder under `parent` whose children are the cut pieces. The parameterless
    /// GetCharacterData picks from this list at random, so it throws when the list is empty.
    /// </summary>
    public List<CharacterCutData> _copyDataList = new List<CharacterCutData>();

    /// <summary>
    /// Holds the cached cut sets; PreLoadModel finds a set by searching this object's descendants
    /// for the model name.
    /// </summary>
    public GameObject parent;

    /// <summary>
    /// Each character root made in GetCharacterData(MonsterMaster) is placed under this object.
    /// </summary>
    public GameObject display;

    /// <summary>
    /// 一回の処理が終わるまで待つ
    /// </summary>
    private bool isCutBusy = true;

    /// <summary>
    /// 取得してくるキャラデータ
    /// </summary>
    /// <returns></returns>
    public CharacterTmp GetCharacterData()
    {
        // The stage list keeps the master data's order, and the boss branch below relies on that
        // order.
        List<MonsterMaster> collectMonsterList = GetUseMonsterList();

        MonsterMaster master;

        // At a count of 11 the last monster in the stage list is used. Otherwise a random cached
        // model name is chosen and its master looked up.
        if (GameManager._enemyStatus._zakoCount == 11) // ボスの場合は確実に表示する
        {
            master = collectMonsterList[collectMonsterList.Count - 1]; // 最後のキャラはボスキャラらしい
        }
        else
        {
            //モデル取得
            string modelName = _copyDataList.ElementAt(UnityEngine.Random.Range(0, _copyDataList.Count))._modelName;
            // First throws if the cached name is not in this stage's list. After ModelPreloadSplit
            // has run for the same stage, every cached name is in it.
            master = collectMonsterList.First(c => c._modelName == modelName);
        }

        // The returned character is still empty here; PreLoadModel adds its pieces on a later
        // frame.
        return GetCharacterData(master);
    }

    /// <summary>
    /// 取得してくるキャラデータ
    /// </summary>
    /// <returns></returns>
    public CharacterTmp GetCharacterData(MonsterMaster master)
    {
        //モデルの指定と作成
        GameObject modelRoot = new GameObject(string.Format("{0}", master._modelName));
        // Position is set in world space, but scale is set relative to `display`.
        modelRoot.transform.parent = display.transform; // 生成
        modelRoot.transform.position = Vector3.zero;
        modelRoot.transform.localScale = Vector3.one;

        //キャラクスクリプト取得
        CharacterTmp tmpData = modelRoot.AddComponent<CharacterTmp>();
        tmpData._modelRoot = modelRoot;
        tmpData._modelName = master._modelName;
        tmpData._monsterId = master._id;
        tmpData._adventId = master._adventId;

        // Copying is deferred to a coroutine that waits for the preload, so the caller gets
        // tmpData before it has any pieces.
        StartCoroutine(PreLoadModel(tmpData));

        return tmpData;
    }

    /// <summary>
    /// モデルの取得
    /// </summary>
    /// <param name="master"></param>
    /// <returns></returns>
    private GameObject ModelLoad(MonsterMaster master)
    {
        // For a model name m the prefab path is "Model/m/m", and the texture is read from
        // "Model/m/m.fbm/" plus the texture name.
        UnityEngine.Object model = UnityEngine.Resources.Load(string.Format("{0}{1}/{1}", MODEL_DATA_PATH, master._modelName));
        GameObject rootModel = UnityEngine.Object.Instantiate(model) as GameObject;
        rootModel.name = master._modelName;

        var texturehandle = TextureLoad(master._modelName, master._textureName);

        // モデル本体にテクスチャ設定
        var meshRenderer = rootModel.GetComponent<MeshRenderer>();
        // The texture is applied only when the loaded root itself has a MeshRenderer.
        if (meshRenderer != null)
        {
            meshRenderer.material.SetTexture("_MainTex", texturehandle);
        }

        return rootModel;
    }

    private Mesh MeshLoad(string modelName)
    {
        // This path has no model-named subfolder, unlike ModelLoad.
        return Resources.Load<Mesh>(MODEL_DATA_PATH + modelName);
    }

    private Texture TextureLoad(string modelName, string textureName)
    {
        return Resources.Load<Texture>(string.Format("{0}{1}/{1}.fbm/{2}", MODEL_DATA_PATH, modelName, textureName));
    }

    /// <summary>
    /// モデルの切り刻みつと第一陣は一次コルーチン、二次コルーチンコルーチンに別れている
    /// </summary>
    /// <param name="tmpData"></param>
    /// <param name="model"></param>
    /// <returns></returns>
    private IEnumerator CutModel(CharacterTmp tmpData, GameObject model)
    {
        var tmpCutPlaneList = GetSliceData(model);
        // An empty plane list means the model has no MeshFilter, so nothing is cut.
        if (tmpCutPlaneList.Count == 0)
        {
            yield break;
        }

        // This waits while isCutBusy is true. Because the field starts true and is only cleared
        // after a cut is started, the first call waits until something else clears it.
        while (isCutBusy == true)
        {
            yield return new WaitForEndOfFrame();
        }

        isCutBusy = true;

        // The inner cut runs on its own and is not awaited, so isCutBusy is cleared once it is
        // started, not once it is finished.
        StartCoroutine(CutModel(tmpData, model, tmpCutPlaneList));

        isCutBusy = false; // 処理が終わった
    }

    /// <summary>
    /// 切るサイズによって切る数を変更
    /// </summary>
    /// <param name="model"></param>
    /// <returns></returns>
    private List<Plane> GetSliceData(GameObject model)
    {
        // Only the root object is checked; a model whose mesh sits on a child gets no planes and
        // is not cut.
        if (model.GetComponent<MeshFilter>() == null) // meshを持っていないとcrash
        {
            return new List<Plane>();
        }

        // Bounds are in the mesh's local space, so the planes are built in that space.
        var bounds = model.GetComponent<MeshFilter>().mesh.bounds;

        // Example: with bounds.min.x = -1 and size.x = 2, divXSize is 1, and the single X plane
        // lies at x = 0.
        var divXSize = bounds.size.x / xDivCount;
        var divYSize = bounds.size.y / yDivCount;
        var divZSize = bounds.size.z / zDivCount;

        var planeList = new List<Plane>();

        //sliceObject.position.zでオブジェクトの向きを変えれる…filterでmodelを取っていたためyを指定するとおかしくなるのはそこが原因っぽい
        for (int i = 1; i < xDivCount; i++)
        {
            float x = bounds.min.x + (divXSize * i);
            // All three points share x, so the plane is perpendicular to the X axis at that
            // coordinate.
            Plane slicePlaneX = new Plane(new Vector3(x, 0, 0), new Vector3(x, 1, 0), new Vector3(x, 1, 1));
            planeList.Add(slicePlaneX);
        }

        for (int i = 1; i < yDivCount; i++)
        {
            float y = bounds.min.y + (divYSize * i);
            // All three points share y, giving a horizontal plane at that height.
            Plane slicePlaneY = new Plane(new Vector3(1, y, 1), new Vector3(-1, y, -1), new Vector3(0, y, 1));
            planeList.Add(slicePlaneY);
        }

        for (int i = 1; i < zDivCount; i++)
        {
            float z = bounds.min.z + (divZSize * i);
            // All three points share z, giving a plane perpendicular to Z.
            Plane slicePlaneZ = new Plane(new Vector3(-1, 1, z), new Vector3(1, 0, z), new Vector3(1, 1, z));
            planeList.Add(slicePlaneZ);
        }

        return planeList;
    }

    /// <summary>
    /// 今回使用するモンスターリストを用意する
    /// </summary>
    private List<MonsterMaster> GetUseMonsterList()
    {
        var encountData = SingletonMonoBehaviour<ConstGameData>.getInstance().constdata.encountMasterList;

        // Wraps stage counts into 1 to 300: a count of 300 gives 300, 301 gives 1, and 1 gives 1.
        var stage = (GameManager._enemyStatus._stageCount - 1) % 300 + 1;

        // First throws if no encounter entry exists for the wrapped stage.
        var data = encountData.First(c => c._stage == stage);

        var collectMonsterList = new List<MonsterMaster>();

        // モンスター一覧取得
        foreach (var monsterId in data._monsterIdList)
        {
            // Monsters are added in the order of _monsterIdList, repeats included; First throws
            // for an unknown id.
            var monsterConstData = SingletonMonoBehaviour<ConstGameData>.getInstance().constdata.monsterMasterList.First(c => c._id == monsterId);
            collectMonsterList.Add(monsterConstData);
        }

        return collectMonsterList;
    }

    /// <summary>
    /// モデルを二次元配列に振り分ける
    /// </summary>
    public void ModelPreloadSplit()
    {
        //今回使用するモンスターリストを用意する
        var collectMonsterList = GetUseMonsterList();

        // すでに完成済みで今回しようしないモデルの削除
        var exceptModelNameList = _copyDataList.Select(c => c._modelName).Except(collectMonsterList.Select(c => c._modelName)).ToList();
        foreach (var exceptModelName in exceptModelNameList)
        { 
            var data = _copyDataList.First(c => c._modelName == exceptModelName);
            // Destroying the holder removes the cached pieces, so PreLoadModel can no longer find
            // them under `parent`.
            Destroy(data._rootModel);
            _copyDataList.Remove(data);
        } 

        // Loading continues in a coroutine, so this method returns before any model is cut.
        StartCoroutine(ModelPreloadSplit(collectMonsterList));
    }

    /// <summary>
    /// モデルを二次元配列に振り分ける
    /// </summary>
    private IEnumerator ModelPreloadSplit(List<MonsterMaster> masterList)
    {
        // isInitEnd is set true to hold back PreLoadModel while cutting runs. It is cleared after
        // the first model that actually gets cut, or at the end when every model is skipped.
        SingletonMonoBehaviour<GameManager>.getInstance().isInitEnd = true;
        // Loading priority is raised while models are cut and lowered again when the loop ends.
        Application.backgroundLoadingPriority = ThreadPriority.High;

        // The list is walked from the end, so the last monster in the stage list, which is treated
        // as the boss, is cut first.
        for (int i = masterList.Count - 1; i >= 0; i--)
        {
            var master = masterList[i];

            // 存在している場合は切る必要がない
            if (_copyDataList.Any(c => c._modelName == master._modelName))
            {
                continue;
            }

            //モデル本体の作成
            var model = ModelLoad(master);
            // Planes are computed before any components are added, so a model without a MeshFilter
            // is destroyed without further setup.
            var tmpCutPlaneList = GetSliceData(model);
            if(tmpCutPlaneList.Count == 0)
            {
                Destroy(model);
                continue;
            }

            // Each cut finishes before the next model loads. Because PreLoadCutModel gathers clone
            // pieces scene-wide, only one model's pieces exist at a time.
            yield return StartCoroutine(PreLoadCutModel(master._modelName, model, tmpCutPlaneList));

            SingletonMonoBehaviour<GameManager>.getInstance().isInitEnd = false;
        }

        SingletonMonoBehaviour<GameManager>.getInstance().isInitEnd = false;
        Application.backgroundLoadingPriority = ThreadPriority.Low;
    }

    private IEnumerator PreLoadCutModel(string modelName, GameObject model, List<Plane> cutPlaneList)
    {
        //モデルにスクリプトやコライダーをアタッチ
        var rigidbody = model.AddComponent<Rigidbody>();
        // A kinematic body without gravity keeps the model in place while SeveringBlade works on
        // it.
        rigidbody.useGravity = false;
        rigidbody.isKinematic = true;
        var mc = model.AddComponent<MeshCollider>();
        mc.convex = true;
        mc.enabled = false; // 少し軽くするために…
        model.AddComponent<TargetUvMapper>();
        model.AddComponent<SeveringBlade>();

        // Sever is called one physics step after the components were added.
        yield return new WaitForFixedUpdate();

        model.GetComponent<SeveringBlade>().Sever(cutPlaneList.ToArray());

        //切ったオブジェクトを格納するための番兵
        var sliceObjectList = new List<GameObject>();
        //コピーオブジェクトの格納先
        var copyParent = new GameObject(modelName);
        copyParent.transform.parent = parent.transform; // 生成
        copyParent.transform.localPosition = Vector3.zero;
        copyParent.transform.localRotation = Quaternion.Euler(Vector3.zero);
        copyParent.transform.localScale = Vector3.one;

        //切ったパーツを格納
        var sbList = FindObjectsOfType<SeveringBlade>().Where(c => c.name.IndexOf("(Clone)") >= 1);
        int index = 0;
        foreach (var sb in sbList)
        {
            // Destroy takes effect at the end of the frame, so sb and its GameObject remain usable
            // on the following lines.
            Destroy(sb);
            Destroy(sb.GetComponent<TargetUvMapper>());
            var sbObj = sb.gameObject;
            sbObj.transform.parent = copyParent.transform;
            sbObj.transform.localPosition = Vector3.zero;
            sbObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            sbObj.transform.localScale = Vector3.one;
            sbObj.gameObject.layer = LayerMask.NameToLayer("Character");// 層の指定
            // Renaming pieces to 0, 1, 2 and so on removes "(Clone)", so later scene-wide searches
            // do not pick them up again.
            sbObj.name = index.ToString();
            index++;

            sliceObjectList.Add(sbObj);
        }

        CharacterCutData cutData = new CharacterCutData();
        // Cached sets are stored with a monster id of 0; lookups here go by model name only.
        cutData._monsterId = 0;
        cutData._modelName = modelName;
        cutData._rootModel = copyParent;
        _copyDataList.Add(cutData);
    }

    /// <summary>
    /// 作成したモデルを切る
    /// </summary>
    /// <param name="tmpData"></param>
    /// <param name="model"></param>
    /// <param name="cutPlaneList"></param>
    /// <returns></returns>
    private IEnumerator CutModel(CharacterTmp tmpData, GameObject model, List<Plane> cutPlaneList)
    {
        yield return new WaitForFixedUpdate();

        model.GetComponent<SeveringBlade>().Sever(cutPlaneList.ToArray());

        //切ったオブジェクトを格納するための番兵
        var sliceObjectList = new List<GameObject>();
        //コピーオブジェクトの格納先
        var copyParent = new GameObject(tmpData._modelName);
        copyParent.transform.parent = parent.transform; // 生成
        copyParent.transform.localPosition = Vector3.zero;
        copyParent.transform.localRotation = Quaternion.Euler(Vector3.zero);
        copyParent.transform.localScale = Vector3.one;

        //切ったパーツを格納
        var sbList = FindObjectsOfType<SeveringBlade>().Where(c => c.name.IndexOf("(Clone)") >= 1);
        int index = 0;
        foreach (var sb in sbList)
        {
            Destroy(sb);
            Destroy(sb.GetComponent<TargetUvMapper>());
            var sbObj = sb.gameObject;
            // Unlike PreLoadCutModel, the pieces themselves go to the character root, and copies
            // go to the new holder under `parent`.
            sbObj.transform.parent = tmpData._modelRoot.transform;
            sbObj.transform.localPosition = Vector3.zero;
            sbObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            sbObj.transform.localScale = Vector3.one;
            sbObj.gameObject.layer = LayerMask.NameToLayer("Character");// 層の指定
            sbObj.name = index.ToString();
            index++;
            

            // The copy is made while the piece still carries its SeveringBlade and TargetUvMapper,
            // because those Destroy calls are deferred. The copy's own components are removed on
            // the next lines.
            var copyObjTmp = Instantiate(sbObj);
            copyObjTmp.transform.parent = copyParent.transform;
            Destroy(copyObjTmp.GetComponent<SeveringBlade>());
            Destroy(copyObjTmp.GetComponent<TargetUvMapper>());

            sliceObjectList.Add(copyObjTmp);
        }

        yield break;
    }

    /// <summary>
    /// モデルの作成
    /// </summary>
    /// <returns></returns>
    private IEnumerator PreLoadModel(CharacterTmp tmpData)
    {
        //消す予定のオブジェクトを取得
        Transform trnRoot;

        // Blocks while ModelPreloadSplit is cutting, so the search below does not run against a
        // half-built cache.
        while(SingletonMonoBehaviour<GameManager>.getInstance().isInitEnd == true)
        {
            yield return new WaitForEndOfFrame();
        }

        // The parent != null test excludes a root-level `parent` itself. First throws if no holder
        // with this model name exists yet.
        trnRoot = parent.transform.GetComponentsInChildren<Transform>().First(c => c.transform.parent != null && c.transform.name == tmpData._modelName);

        //消す予定のオブジェクトをコピーして新しく用意
        foreach(var trn in trnRoot.GetComponentsInChildren<Transform>().Where(c => c.transform.parent.name == trnRoot.name))
        {
            var copyObj = Instantiate(trn.gameObject);
            copyObj.transform.parent = tmpData._modelRoot.transform;
            copyObj.transform.localPosition = Vector3.zero;
            copyObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            copyObj.transform.localScale = Vector3.one;
            copyObj.name = "03";
        }

        yield break;
    }
}
