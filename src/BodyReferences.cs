/*
 * Keeps a ragdoll climber's limb references, tuning values and cosmetic slots, and reacts to limb
 * grab, release and pin events from LimbsControl. Each event funnels into CheckLimbs, which
 * recounts the pinned limbs. With none pinned it starts the DelayLose coroutine, which chooses
 * between a revive, a no-name ending and a loss; otherwise it picks joint forces from forceSetting
 * by that count. Update separately force-releases any pinned limb stretched past its recorded rest
 * length. Cosmetic methods write the chosen id into GeneralGameController.instance.cosmetics, then
 * rebuild the accessory under the matching spawn point from the CustomisationDataBase.
 */
using System.Collections;
using UnityEngine;
using System;
using Sirenix.OdinInspector;

public class BodyReferences : MonoBehaviour
{
    /// <summary>
    /// One limb of the body: its joint chain, the FollowTarget that drives its end, and a stored
    /// rest length that Update uses to detect overstretch. FoldoutGroup("$name") groups each limb's
    /// fields in the inspector under a foldout titled by its name field.
    /// </summary>
    [System.Serializable]
    public class Limb
    {
        [FoldoutGroup("$name")]
        public string name;
        [FoldoutGroup("$name")]
        public Transform parent;
        [FoldoutGroup("$name")]
        public Transform rootJoint;
        [FoldoutGroup("$name")]
        public ConstantUpForce[] knees;
        [FoldoutGroup("$name")]
        public FollowTarget followScripts;
        /// <summary>
        /// Rest length captured by GetJointDistance; Update compares the live GetLimbDistance
        /// against it.
        /// </summary>
        [FoldoutGroup("$name")]
        public float limbDistance;

        /// <summary>
        /// Straight-line distance from the limb's root joint to the FollowTarget's transform, so it
        /// grows as the limb is pulled apart.
        /// </summary>
        public float GetLimbDistance()
        {
            return (followScripts.transform.position - rootJoint.position).magnitude;
        }
    }

    /// <summary>
    /// Joint strengths for one pinned-limb count; ChangeForce reads entry n - 1 when n limbs are
    /// pinned.
    /// </summary>
    [System.Serializable]
    public class ForceSettings
    {
        [FoldoutGroup("$name")]
        public string name;
        [FoldoutGroup("$name")]
        public float followForce;
        [FoldoutGroup("$name")]
        public float kneeForce;
    }

    /// <summary>
    /// Receives the lastLimb and a StorePosition snapshot when the body starts to fall, for use by
    /// the revive flow.
    /// </summary>
    public BodyState revivePos;

    public ForceSettings[] forceSetting;

    /// <summary>
    /// Editor button that records every limb's current length as its rest length. Run it with the
    /// body in its relaxed pose, because the overstretch check in Update measures from these
    /// values.
    /// </summary>
    [Button]
    [PropertyTooltip("GetJointDistance")]
    public void GetJointDistance()
    {
        for (int i = 0; i < limbs.Length; i++)
        {
            limbs[i].limbDistance = limbs[i].GetLimbDistance();
        }
    }

    [HeaderAttribute("Settings")]
    public float tensionAllowed = 1f;

    public float timeOutExplosiveForce = 10f;
    public float dotDetectRadius;
    public float collectableDetectRadius;
    /// <summary>
    /// Percent chance of playing the particle on each CheckPoop call that passes its pose checks.
    /// </summary>
    [Range(0, 100)]
    public float poopChance;

    public LayerMask whatIsDot;

    [HeaderAttribute("Cosmetic Reference")]
    public CustomisationDataBase database;

    public LineRenderer[] armsRenderers;
    public SpriteRenderer[] bodySprites;
    public Transform assAccesarySpawnPoint;
    public Transform wristSpawnPointL;
    public Transform wristSpawnPointR;
    public Transform hairSpawnPoint;
    public Transform headSpawnPoint;
    public Transform ankleSpawnPointL;
    public Transform ankleSpawnPointR;
    public Transform ShoulderSpawnPointL;
    public Transform ShoulderSpawnPointR;
    public Transform ThighSpawnPointL;
    public Transform ThighSpawnPointR;

    [HeaderAttribute("References")]
    public LimbsControl limbControl;

    /// <summary>
    /// Cached result of the last GetLimbsPinnedCount call; DelayLose reads it after its wait to see
    /// whether a limb was re-pinned.
    /// </summary>
    public int numberOfLimbPinned = 1;
    public ParticleSystem poopParticle;
    /// <summary>
    /// Entries are used by position: CheckPoop reads the root joints of limbs[2] and limbs[3].
    /// </summary>
    public Limb[] limbs = new Limb[4];
    public Color hoveringDotColor;
    public GameObject[] hoverColorTarget;
    /// <summary>
    /// True while DelayLose is running, so CheckLimbs does not start a second one.
    /// </summary>
    [HideInInspector]
    public bool CheckingLose;

    private void Start()
    {
        // Cosmetics are applied before the first limb check. CheckLimbs(null) then sets the
        // starting forces, or starts DelayLose without a lastLimb if nothing is pinned yet.
        ApplyGGMcosmeticData();
        CheckLimbs(null);
        // These events are static, so OnDestroy removes the handlers to keep a destroyed body from
        // being called.
        LimbsControl.OnLimbPickUp += LimbsControl_OnLimbPickUp;
        LimbsControl.OnLimbRelease += LimbsControl_OnLimbRelease;
        LimbsControl.OnUnlockTimedOut += LimbsControl_OnUnlockTimedOut;
        LimbsControl.OnUnlockPin += LimbsControl_OnUnlockPin;
        LimbsControl.OnLockPin += LimbsControl_OnLockPin;
        ArrayBase.OnEquipItem += ArrayBase_OnEquipItem;
    }

    private void OnDestroy()
    {
        LimbsControl.OnLimbPickUp -= LimbsControl_OnLimbPickUp;
        LimbsControl.OnLimbRelease -= LimbsControl_OnLimbRelease;
        LimbsControl.OnUnlockTimedOut -= LimbsControl_OnUnlockTimedOut;
        LimbsControl.OnUnlockPin -= LimbsControl_OnUnlockPin;
        LimbsControl.OnLockPin -= LimbsControl_OnLockPin;
        ArrayBase.OnEquipItem -= ArrayBase_OnEquipItem;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        // Draws the revive radius taken from GameController, which needs an instance for this to
        // draw in the editor.
        Gizmos.DrawWireSphere(transform.position, GameController.instance.reviveDisableTimerRadius);
    }

    /// <summary>
    /// Equipping the id already worn unequips it. Hair and skin fall back to id 0, and the other
    /// slots to -1, which ApplyLayeredAccesaries treats as empty. For example, with Butt 3 saved,
    /// equipping item 3 calls CosmeticButt(-1), while item 5 calls CosmeticButt(5).
    /// </summary>
    private void ArrayBase_OnEquipItem(ArrayBase objLayered, CosmeticPart selectedPart)
    {
        Debug.Log("AccessorySlotUI_OnEquipItem");
        if (selectedPart == CosmeticPart.Hair)
        {
            if (GeneralGameController.instance.cosmetics.HairStyle != objLayered.id)
            {
                ChangeHairStyle(objLayered.id);
            }
            else
            {
                ChangeHairStyle(0);
            }
        }
        else if (selectedPart == CosmeticPart.Skin)
        {
            if (GeneralGameController.instance.cosmetics.SkinColor != objLayered.id)
            {
                ChangeSkinColor(objLayered.id);
            }
            else
            {
                ChangeSkinColor(0);
            }
        }
        else if (selectedPart == CosmeticPart.Butt)
        {
            if (GeneralGameController.instance.cosmetics.Butt != objLayered.id)
            {
                CosmeticButt(objLayered.id);
            }
            else
            {
                CosmeticButt(-1);
            }
        }
        else if (selectedPart == CosmeticPart.Wrist)
        {
            // Wrists are set as a pair, and only the left-side value decides between equip and
            // unequip; ankles below follow the same pattern.
            if (GeneralGameController.instance.cosmetics.LeftWrist != objLayered.id)
            {
                CosmeticLeftWrist(objLayered.id);
                CosmeticRightWrist(objLayered.id);
            }
            else
            {
                CosmeticLeftWrist(-1);
                CosmeticRightWrist(-1);
            }
        }
        else if (selectedPart == CosmeticPart.Ankle)
        {
            if (GeneralGameController.instance.cosmetics.LeftAnkle != objLayered.id)
            {
                CosmeticLeftAnkle(objLayered.id);
                CosmeticRightAnkle(objLayered.id);
            }
            else
            {
                CosmeticLeftAnkle(-1);
                CosmeticRightAnkle(-1);
            }
        }
        else if (selectedPart == CosmeticPart.LeftShoulder)
        {
            if (GeneralGameController.instance.cosmetics.LeftShoulder != objLayered.id)
            {
                CosmeticLeftShoulder(objLayered.id);
            }
            else
            {
                CosmeticLeftShoulder(-1);
            }
        }
        else if (selectedPart == CosmeticPart.RightShoulder)
        {
            if (GeneralGameController.instance.cosmetics.RightShoulder != objLayered.id)
            {
                CosmeticRightShoulder(objLayered.id);
            }
            else
            {
                CosmeticRightShoulder(-1);
            }
        }
        else if (selectedPart == CosmeticPart.LeftThigh)
        {
            if (GeneralGameController.instance.cosmetics.LeftThigh != objLayered.id)
            {
                CosmeticLeftThigh(objLayered.id);
            }
            else
            {
                CosmeticLeftThigh(-1);
            }
        }
        else if (selectedPart == CosmeticPart.RightThigh)
        {
            if (GeneralGameController.instance.cosmetics.RightThigh != objLayered.id)
            {
                CosmeticRightThigh(objLayered.id);
            }
            else
            {
                CosmeticRightThigh(-1);
            }
        }
    }

    private void Update()
    {
        // Counted once before the loop, so several limbs can be released in the same frame.
        int countLimbPinned = GetLimbsPinnedCount();

        //break limb if tension is more than allowed & check already released

        for (int i = 0; i < limbs.Length; i++)
        {
            if (limbs[i].followScripts.pinnedDot != null)
            { // is holding dot
                // Example: a rest length of 1.2 and a current length of 2.3 give 1.1, which meets
                // a tensionAllowed of 1 and releases the limb.
                if (limbs[i].GetLimbDistance() - limbs[i].limbDistance >= tensionAllowed && countLimbPinned >= 1) // force release this limb when tension exceed
                {
                    Debug.Log("break limb " + i + "  distance exceeded :" + (limbs[i].GetLimbDistance() - limbs[i].limbDistance));
                    // The dot is read before Release so it can be passed to onUnlockTimedOut
                    // together with the limb.
                    Dot lastpinnedDot = limbs[i].followScripts.pinnedDot;
                    limbControl.Release(false, limbs[i].followScripts);
                    limbControl.onUnlockTimedOut(limbs[i].followScripts, lastpinnedDot);
                }
            }
        }
    }

    private void LimbsControl_OnLockPin(FollowTarget limb, Dot dot)
    {
        CheckLimbs(limb);
    }

    private void LimbsControl_OnUnlockTimedOut(FollowTarget limb, Dot dot)
    {
        CheckLimbs(limb);
    }

    private void LimbsControl_OnLimbRelease(FollowTarget limb)
    {
        CheckLimbs(limb);
    }

    private void LimbsControl_OnLimbPickUp(FollowTarget limb)
    {
        CheckLimbs(limb);
    }

    private void LimbsControl_OnUnlockPin(FollowTarget limb, Dot dot)
    {
        CheckLimbs(limb);
    }

    /// <summary>
    /// Called from Start with null and from every limb event with the limb involved. The recount
    /// updates numberOfLimbPinned, which both branches read.
    /// </summary>
    public void CheckLimbs(FollowTarget limb)
    {
        GetLimbsPinnedCount();
        if (numberOfLimbPinned == 0 && !CheckingLose)
        {
            if (limb != null)
            {
                // A null limb leaves the previously stored lastLimb in place.
                revivePos.lastLimb = limb;
            }

            StartCoroutine(DelayLose());
        }
        else
        {
            ChangeForce(numberOfLimbPinned);
        }
    }

    /// <summary>
    /// A limb counts as pinned only when its pin is enabled and it is not following. The count is
    /// also written to numberOfLimbPinned, so callers may ignore the return value.
    /// </summary>
    public int GetLimbsPinnedCount()
    {
        int pinnedCount = 0;
        for (int i = 0; i < limbs.Length; i++)
        {
            if (limbs[i].followScripts.pin.enabled == true && !limbs[i].followScripts.follow)
            {
                pinnedCount++;
            }
        }
        numberOfLimbPinned = pinnedCount;
        return pinnedCount;
    }

    /// <summary>
    /// Cancels a pending lose check; StopAllCoroutines stops every coroutine started on this
    /// component, not only DelayLose.
    /// </summary>
    public void StopDelayLose()
    {
        CheckingLose = false;
        StopAllCoroutines();
    }

    /// <summary>
    /// The position is stored and drag is cleared at once. After 0.3 seconds the cached pin count
    /// decides the outcome, so a limb re-pinned during that window keeps the game going.
    /// </summary>
    public IEnumerator DelayLose()
    {
        CheckingLose = true;

        revivePos.StorePosition(this);

        // GetComponentsInChildren also returns the Rigidbody2D on this object itself, so the
        // root's drag is cleared twice.
        Rigidbody2D[] RBs = GetComponentsInChildren<Rigidbody2D>();

        GetComponent<Rigidbody2D>().drag = 0;

        for (int i = 0; i < RBs.Length; i++)
        {
            RBs[i].drag = 0;
        }

        yield return new WaitForSeconds(0.3f);

        if (numberOfLimbPinned == 0)
        {
            // While revives remain, the game enters the dying state; otherwise the saved username
            // picks between the no-name ending and a normal loss.
            if (GameController.instance.allowRevive > 0) //instance handle revive
            {
                GameController.instance.EnterDieing();
            }
            else if (SaveLoadHandler.nameData.username == string.Empty || SaveLoadHandler.nameData.username == "Nood Climbr")
            {
                GameController.instance.GameDieingNoName();
            }
            else
            {
                GameController.instance.LoseGame();
            }

            // After four seconds the body is hidden only if the game is still in the dying state.
            yield return new WaitForSeconds(4);
            if (GameController.instance.gameState == GameController.GameState.Dieing)
            {
                gameObject.SetActive(false);
            }

            CheckingLose = false;
        }
        else
        {
            // If the game is in the menu, the state is left alone and CheckingLose stays set.
            if (GameController.instance.gameState != GameController.GameState.Menu)
            {
                GameController.instance.gameState = GameController.GameState.Playing;
                CheckingLose = false;
            }
        }
    }

    /// <summary>
    /// The parameter shadows the field of the same name. A count of 0 changes nothing. A count of n
    /// applies forceSetting[n - 1] to every limb's follow force, max force and knee forces, so
    /// forceSetting needs an entry for each count up to the number of limbs.
    /// </summary>
    public void ChangeForce(int numberOfLimbPinned)
    {
        if (numberOfLimbPinned > 0)
        {
            for (int i = 0; i < limbs.Length; i++)
            {
                limbs[i].followScripts.force = forceSetting[numberOfLimbPinned - 1].followForce;
                limbs[i].followScripts.maxForce = forceSetting[numberOfLimbPinned - 1].followForce;
                for (int k = 0; k < limbs[i].knees.Length; k++)
                {
                    limbs[i].knees[k].force = forceSetting[numberOfLimbPinned - 1].kneeForce;
                }
            }
        }
    }

    /// <summary>
    /// Reads the local z angle of the limbs[2] and limbs[3] root joints, normalised to 0 to 360.
    /// The first angle must lie within 20 degrees above or 60 degrees below zero, the second
    /// between 20 and 70, and the body must be above y = 10 before the chance roll.
    /// </summary>
    public void CheckPoop()
    {
        float bodyXRot = limbs[2].rootJoint.localRotation.eulerAngles.z % 360;
        if (bodyXRot < 0)
            bodyXRot += 360;

        float bodyLegRot = limbs[3].rootJoint.localRotation.eulerAngles.z % 360;
        if (bodyLegRot < 0)
            bodyLegRot += 360;

        if (bodyXRot > 300 || bodyXRot < 20)
        {
            if (bodyLegRot > 20 && bodyLegRot < 70)
            {
                if (Mathf.Abs(transform.rotation.z) < 60)
                {
                    if (transform.position.y > 10)
                    {
                        // Random.Range with ints excludes the upper bound, giving a roll from 0 to
                        // 99; a poopChance of 0 never fires.
                        int roll = UnityEngine.Random.Range(0, 100);
                        if (roll < poopChance)
                        {
                            if (poopParticle != null)
                            {
                                poopParticle.Play();
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the transform of the first limb whose pin is enabled, or null if none is. It skips
    /// the follow check that GetLimbsPinnedCount applies.
    /// </summary>
    public Transform GetPinnedLimb()
    {
        for (int i = 0; i < limbs.Length; i++)
        {
            if (limbs[i].followScripts.pin.enabled)
            {
                return limbs[i].followScripts.transform;
            }
        }

        return null;
    }

    /// <summary>
    /// Integer Random.Range excludes its upper bound, so both picks are valid list indices.
    /// </summary>
    public void RandomStartStyle()
    {
        int i = UnityEngine.Random.Range(0, database.hairLists.list.Length);
        ChangeHairStyle(i);

        i = UnityEngine.Random.Range(0, database.skinLists.list.Length);
        ChangeSkinColor(i);
    }

    #region APPLYCOSMETIC STUFF

    /// <summary>
    /// Reapplies every saved slot; each call writes its id back into the same setup, so the stored
    /// values stay unchanged.
    /// </summary>
    public void ApplyGGMcosmeticData()
    {
        GeneralGameController.CosmeticSetUp setUp = GeneralGameController.instance.cosmetics;
        ChangeHairStyle(setUp.HairStyle);
        ChangeSkinColor(setUp.SkinColor);
        CosmeticButt(setUp.Butt);

        CosmeticLeftShoulder(setUp.LeftShoulder);
        CosmeticRightShoulder(setUp.RightShoulder);

        CosmeticLeftWrist(setUp.LeftWrist);
        CosmeticRightWrist(setUp.RightWrist);

        CosmeticLeftThigh(setUp.LeftThigh);
        CosmeticRightThigh(setUp.RightThigh);

        CosmeticLeftAnkle(setUp.LeftAnkle);
        CosmeticRightAnkle(setUp.RightAnkle);
    }

    public void ChangeHairStyle(int id)
    {
        GeneralGameController.instance.cosmetics.HairStyle = id;
        ApplyLayeredAccesaries(database.hairLists.list, database.hairLists.prefab, hairSpawnPoint, id);
    }

    /// <summary>
    /// Uses layer 0's base color for every body sprite and for both ends of each arm line. Unlike
    /// the accessory slots, id must be a valid index into the skin list.
    /// </summary>
    public void ChangeSkinColor(int id)
    {
        GeneralGameController.instance.cosmetics.SkinColor = id;
        if (database.skinLists.list[id] != null)
        {
            for (int i = 0; i < bodySprites.Length; i++)
            {
                bodySprites[i].color = database.skinLists.list[id].layers[0].baseColor;
            }
            for (int i = 0; i < armsRenderers.Length; i++)
            {
                armsRenderers[i].startColor = database.skinLists.list[id].layers[0].baseColor;
                armsRenderers[i].endColor = database.skinLists.list[id].layers[0].baseColor;
            }
        }
    }

    /// <summary>
    /// Each slot method stores the id in the shared setup first, so the saved selection matches
    /// what is shown, then rebuilds that slot. The left and right wrist slots share one list, and
    /// so do the ankle slots.
    /// </summary>
    public void CosmeticButt(int id)
    {
        GeneralGameController.instance.cosmetics.Butt = id;
        ApplyLayeredAccesaries(database.buttLists.list, database.buttLists.prefab, assAccesarySpawnPoint, id);
    }

    public void CosmeticLeftShoulder(int id)
    {
        GeneralGameController.instance.cosmetics.LeftShoulder = id;
        ApplyLayeredAccesaries(database.leftShoulderLists.list, database.leftShoulderLists.prefab, ShoulderSpawnPointL, id);
    }

    public void CosmeticRightShoulder(int id)
    {
        GeneralGameController.instance.cosmetics.RightShoulder = id;
        ApplyLayeredAccesaries(database.rightShoulderLists.list, database.rightShoulderLists.prefab, ShoulderSpawnPointR, id);
    }

    public void CosmeticLeftWrist(int id)
    {
        GeneralGameController.instance.cosmetics.LeftWrist = id;
        ApplyLayeredAccesaries(database.wraistLists.list, database.wraistLists.prefab, wristSpawnPointL, id);
    }

    public void CosmeticRightWrist(int id)
    {
        GeneralGameController.instance.cosmetics.RightWrist = id;
        ApplyLayeredAccesaries(database.wraistLists.list, database.wraistLists.prefab, wristSpawnPointR, id);
    }

    public void CosmeticLeftThigh(int id)
    {
        GeneralGameController.instance.cosmetics.LeftThigh = id;
        ApplyLayeredAccesaries(database.leftThighLists.list, database.leftThighLists.prefab, ThighSpawnPointL, id);
    }

    public void CosmeticRightThigh(int id)
    {
        GeneralGameController.instance.cosmetics.RightThigh = id;
        ApplyLayeredAccesaries(database.rightThighLists.list, database.rightThighLists.prefab, ThighSpawnPointR, id);
    }

    public void CosmeticLeftAnkle(int id)
    {
        GeneralGameController.instance.cosmetics.LeftAnkle = id;
        ApplyLayeredAccesaries(database.ankleLists.list, database.ankleLists.prefab, ankleSpawnPointL, id);
    }

    public void CosmeticRightAnkle(int id)
    {
        GeneralGameController.instance.cosmetics.RightAnkle = id;
        ApplyLayeredAccesaries(database.ankleLists.list, database.ankleLists.prefab, ankleSpawnPointR, id);
    }

    /// <summary>
    /// Clears the slot, then, only for an id inside the array, spawns one prefab at the spawn
    /// point. Each layer of the new accessory picks its look from the array by id and layer index,
    /// so an id of -1 leaves the slot empty.
    /// </summary>
    void ApplyLayeredAccesaries(AccesariesLayeredDB[] array, GameObject prefab, Transform spawnPoint, int id)
    {
        if (spawnPoint.childCount > 0)
        {
            // Destroy takes effect at the end of the frame, so childCount stays fixed while this
            // loop walks the children.
            for (int i = 0; i < spawnPoint.childCount; i++)
            {
                Destroy(spawnPoint.GetChild(i).gameObject);
            }
        }

        if (id >= 0 && id < array.Length)
        {
            GameObject go = Instantiate(prefab, spawnPoint);
            LayeredAccessories accessory = go.GetComponent<LayeredAccessories>();
            // Snaps the new accessory onto its spawn point.
            accessory.transform.localPosition = Vector3.zero;
            for (int i = 0; i < accessory.layers.Length; i++)
            {
                accessory.layers[i].SetWithLayers(array, id, i);
            }
        }
    }

    #endregion APPLYCOSMETIC STUFF
}
