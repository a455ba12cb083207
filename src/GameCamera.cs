using UnityEngine;

/// <summary>
/// The battle camera: follows a unit while it moves, plays the clip handed to it once, and puts the
/// turning model of the unit page before itself.
/// </summary>
public class GameCamera : MonoBehaviour
{
    public bool IsFollow;
    /// <summary>
    /// Unit followed while IsFollow is set
    /// </summary>
    public BaseUnit Unit;
    /// <summary>
    /// Enemy unit shown in the bottom bar when no own unit is selected
    /// </summary>
    public BaseUnit EnemyUnit;
    /// <summary>
    /// Played once through the camera's AudioSource on the next frame, then cleared
    /// </summary>
    public AudioClip clip;
    GameManager gameManager;
    GameObject detailUnit;

    void Start()
    {
        gameManager = GameObject.Find("Game").GetComponent<GameManager>();
    }

    void Update()
    {
        // Only X and Z follow the unit; the camera keeps its height.
        if (IsFollow && Unit != null)
        {
            Vector3 pos = Unit.transform.position;
            pos.y = transform.position.y;
            transform.position = pos;
        }
        if (clip != null)
        {
            audio.PlayOneShot(clip);
            clip = null;
        }
    }

    /// <summary>
    /// Puts a turning copy of the unit's model 10 units before the camera and starts sliding the unit page in
    /// </summary>
    public void DisplayDetailUnitCamera(BaseUnit unit)
    {
        // Detail may be pressed again while the page slides out, so an old copy is replaced.
        Destroy(detailUnit);
        detailUnit = (GameObject)Instantiate(unit.Unit.Prefab, transform.position + Vector3.down * 10, Quaternion.identity);
        detailUnit.AddComponent<DetailRotation>();
        gameManager.UnitPageStatus = UnitPageEnum.HiddenToVisible;
    }

    public void EnableDetailCamera()
    {
        gameManager.UnitPageStatus = UnitPageEnum.Visible;
    }

    public void HideDetailUnitCamera(BaseUnit unit)
    {
        gameManager.UnitPageStatus = UnitPageEnum.VisibleToHidden;
    }

    public void DestroyDetailUnit()
    {
        Destroy(detailUnit);
        gameManager.UnitPageStatus = UnitPageEnum.Hidden;
    }
}
