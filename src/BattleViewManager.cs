/*
 * Parents a given enemy model under the configured deploy object, then sets its local position to
 * the origin and its local scale to one.
 */
using UnityEngine;

public class BattleViewManager : SingletonMonoBehaviour<BattleViewManager>
{
  #region 調整可能数値群
  private Vector3 ENEMY_POSITION = Vector3.zero;

  private Vector3 ENEMY_SCALE = Vector3.one;
  #endregion 調整可能数値群

  [SerializeField]
  private GameObject modelDeployGameObject;

  /// <summary>
  /// Displays the enemy.
  /// </summary>
  /// <param name="model">Model.</param>
  public void DisplayEnemy(GameObject model)
  {
    model.transform.parent = this.modelDeployGameObject.transform;
    model.transform.localPosition = this.ENEMY_POSITION;
    model.transform.localScale = this.ENEMY_SCALE;
  }

}
