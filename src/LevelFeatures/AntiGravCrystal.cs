/*
 * Drives a chain of crystals that light up one after another and, at level 2, make nearby objects
 * and the local player weightless. ActivateCrystal sends ActivateCrystalRPC to all clients, or
 * calls it directly offline. The RPC lights this crystal, starts a beam from the crystal that
 * triggered it, and passes activation to connected crystals after a delay the master picks once in
 * Start. Update runs the cooldown and lifetime timers, applies the lerped visuals, and renews
 * anti-gravity every frame; a 3 s fade then resets the crystal for reuse.
 */
using Photon.Pun;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace QuameLio.LevelFeatures
{
    internal class AntiGravCrystal : MonoBehaviour
    {
        // CrystalType 0 = Start, 1 = Middle, 2 = End
        public new Light light;
        public Sound triggerSound;
        public new MeshRenderer renderer;
        public LineRenderer lineRenderer;
        public Transform lineTransform;
        public Transform antiGravAreaTransform;
        /// <summary>
        /// Copied into _crystalLevel on activation; only a value of 2 turns on anti-gravity in
        /// Update.
        /// </summary>
        public int crystalType;
        /// <summary>
        /// Full sphere scale on each axis, while the pull radius only grows to 0.65 of it: for 10,
        /// the sphere reaches scale 10 and _affectRadius 6.5.
        /// </summary>
        public float affectRadiusMax;
        public AntiGravCrystal[] connectedAntiGravCrystals;
        public ParticleSystem activateEffect;
        public ParticleSystem spherePart;

        internal List<PhysGrabObject> objectAffected = new List<PhysGrabObject>();
        private Color enabledColor = new Color(0.495283f, 1f, 0.9737809f);
        private Color disabledColor = new Color(0f, 0f, 0f);

        private PhotonView _photonView;
        /// <summary>
        /// Crystal that last passed activation here; it starts as this crystal and is reset to it
        /// after the fade, and it sets both the beam start and which neighbour delayCoroutine
        /// skips.
        /// </summary>
        private AntiGravCrystal previousCrystal;
        private Transform previousLineTransform;

        private Vector3 _sphereScale;
        private Vector3 _startScale;
        private Vector3 _endScale;

        private ITargetingCondition customTargetingCondition;

        private Color crystalEmissionColor;

        internal bool localPlayerAffected = false;
        private float _crystalTimer = 0.0f;
        private float _lightIntensity;
        private float _affectRadius;
        /// <summary>
        /// False from activation until the fade-out ends, so a lit crystal is not relit, though
        /// activation still passes on through it.
        /// </summary>
        private bool _canInteract;
        private bool _linesSet = false;
        /// <summary>
        /// 0 means inactive, and Update then pushes no visuals or anti-gravity; otherwise it equals
        /// crystalType.
        /// </summary>
        private int _crystalLevel;
        
        // Synced Variables
        float randomTriggerDelay;

        /// <summary>
        /// Set to 5.5 s by each activation RPC; ActivateCrystal does nothing until it runs out, so
        /// the chain cannot re-trigger a crystal at once.
        /// </summary>
        float _triggerCooldown = 0.0f;

        private void Awake()
        {
            crystalEmissionColor = disabledColor;
            _canInteract = true;
            previousCrystal = this;
            customTargetingCondition = GetComponent<ITargetingCondition>();
            _startScale = new Vector3(0f, 0f, 0f);
            _endScale = new Vector3(affectRadiusMax, affectRadiusMax, affectRadiusMax);
            _photonView = GetComponent<PhotonView>();
        }

        private void Start()
        {
            // Only the master or a singleplayer game picks the delay, and the RPC gives every
            // client the same value.
            if (SemiFunc.IsMasterClientOrSingleplayer())
            {
                // Init Random Activation Delay
                float rand = Random.Range(0.2f, 0.5f);

                if (GameManager.Multiplayer())
                {
                    _photonView.RPC("InitCrystalRPC", RpcTarget.All, rand);
                }
                else
                {
                    InitCrystalRPC(rand);
                }
            }
        }

        private void Update()
        {
            if (_triggerCooldown > 0f)
                _triggerCooldown -= Time.deltaTime;

            // After the 15 s lifetime the fade-out starts; the timer then stays at or below zero,
            // so this fires once.
            if (_crystalTimer > 0f)
            {
                _crystalTimer -= Time.deltaTime;
                if (_crystalTimer <= 0f)
                    DeactivateCrystal();
            }

            if (_crystalLevel != 0)
            {
                light.intensity = _lightIntensity;
                renderer.material.SetColor("_EmissionColor", crystalEmissionColor);
                antiGravAreaTransform.localScale = _sphereScale;

                if (_crystalLevel == 2)
                {
                    UpdateAffectedObjects();

                    // Each override is renewed every frame while the object stays in the list.
                    foreach (PhysGrabObject affectedObject in objectAffected)
                    {
                        if (affectedObject)
                        {
                            affectedObject.OverrideDrag(0.1f, 0.1f);
                            affectedObject.OverrideAngularDrag(0.2f, 0.1f);
                            affectedObject.OverrideZeroGravity(0.1f);
                        }
                    }
                    if (localPlayerAffected)
                    {
                        PlayerController.instance.AntiGravity(0.1f);
                    }
                }
            }
        }

        /// <summary>
        /// Fades emission colour and light intensity over duration seconds. With interact false the
        /// beam end moves from the previous crystal to this one and the radius and sphere grow;
        /// true reverses this and finally resets the crystal. Example: switching on over 0.25 s,
        /// after 0.125 s t = 0.5, so intensity is 1.5 and radius 0.325 of affectRadiusMax.
        /// </summary>
        private IEnumerator lerpCoroutine(Color startColor, Color endColor, float duration, float startIntensity, float endIntensity, bool interact)
        {
            float lerpTimer = 0f;

            while (lerpTimer < duration)
            {
                lerpTimer += Time.deltaTime;

                crystalEmissionColor = Color.Lerp(startColor, endColor, lerpTimer / duration);
                _lightIntensity = Mathf.Lerp(startIntensity, endIntensity, lerpTimer / duration);

                // On a first activation previousLineTransform is assigned after StartCoroutine has
                // already run this first step, so that step leaves beam and sphere alone.
                if (previousCrystal != null && previousLineTransform != null)
                {
                    if (!interact)
                    {
                        lineRenderer.SetPosition(1, Vector3.Lerp(previousLineTransform.position, lineTransform.position, lerpTimer / duration));
                        _affectRadius = Mathf.Lerp(0f, affectRadiusMax * 0.65f, lerpTimer / duration);
                        _sphereScale = Vector3.Lerp(_startScale, _endScale, lerpTimer / duration);
                    }

                    else
                    {
                        lineRenderer.SetPosition(1, Vector3.Lerp(lineTransform.position, previousLineTransform.position, lerpTimer / duration));
                        _affectRadius = Mathf.Lerp(affectRadiusMax * 0.65f, 0f, lerpTimer / duration);
                        _sphereScale = Vector3.Lerp(_endScale, _startScale, lerpTimer / duration);
                    }
                }

                yield return 0;
            }

            // Sets the end values even when duration is zero and the loop never runs.
            crystalEmissionColor = endColor;
            _lightIntensity = endIntensity;

            _canInteract = interact;
            if (_canInteract)
            {
                lineRenderer.enabled = false;
                previousCrystal = this;
                _crystalLevel = 0;
                spherePart.Stop();
                _linesSet = false;
            }

            else
                activateEffect.Play();
        }

        /// <summary>
        /// Waits time seconds, then hands activation to each connected crystal except this
        /// crystal's previousCrystal, marking this one as their predecessor so their beams start
        /// here.
        /// </summary>
        private IEnumerator delayCoroutine(float time)
        {
            float delayTimer = 0f;

            while (delayTimer < time)
            {
                delayTimer += Time.deltaTime;
                yield return 0;
            }

            foreach (AntiGravCrystal crystal in connectedAntiGravCrystals)
            {
                // Set before the check, even on the skipped crystal; the check compares against
                // this crystal's own previousCrystal.
                crystal.previousCrystal = this;

                if (crystal != previousCrystal)
                    crystal.ActivateCrystal();
            }
        }

        public void ActivateCrystal()
        {
            if (_triggerCooldown <= 0f)
            {
                if (GameManager.Multiplayer())
                {
                    _photonView.RPC("ActivateCrystalRPC", RpcTarget.All, randomTriggerDelay);
                }
                else
                {
                    ActivateCrystalRPC(randomTriggerDelay);
                }
            }
        }

        [PunRPC]
        void InitCrystalRPC(float rand)
        {
            randomTriggerDelay = rand;
        }

        /// <summary>
        /// Runs on every client. The cooldown and delayed pass-on happen even when the crystal is
        /// already lit.
        /// </summary>
        [PunRPC]
        void ActivateCrystalRPC(float delay)
        {
            _triggerCooldown = 5.5f;

            if (_canInteract)
            {
                _crystalLevel = crystalType;
                _crystalTimer = 15f;
                _canInteract = false;
                triggerSound.Play(transform.position);
                spherePart.Play();

                StartCoroutine(lerpCoroutine(disabledColor, enabledColor, 0.25f, 0f, 3f, false));
            }

            StartCoroutine(delayCoroutine(delay));

            // Both beam points start at the previous crystal; lerpCoroutine then moves point 1 to
            // this crystal.
            if (previousCrystal != null && _linesSet == false)
            {
                _linesSet = true;
                lineRenderer.enabled = true;
                previousLineTransform = previousCrystal.lineTransform;
                lineRenderer.SetPosition(0, previousLineTransform.position);
                lineRenderer.SetPosition(1, previousLineTransform.position);
            }
        }

        private void DeactivateCrystal()
        {
            StartCoroutine(lerpCoroutine(enabledColor, disabledColor, 3f, 3f, 0f, true));
        }

        /// <summary>
        /// Keeps enemies, props and valuables within _affectRadius minus 1.2 of the sphere centre
        /// and tests the local player against the same range; at radius 6.5 that range is 5.3.
        /// </summary>
        private void UpdateAffectedObjects()
        {
            objectAffected.Clear();
            objectAffected = SemiFunc.PhysGrabObjectGetAllWithinRange(_affectRadius - 1.2f, antiGravAreaTransform.position);
            List<PhysGrabObject> newList = new List<PhysGrabObject>();
            foreach (PhysGrabObject item in this.objectAffected)
            {
                if (item.isEnemy)
                    newList.Add(item);

                if (item.isNonValuable) //props
                    newList.Add(item);

                if (item.isValuable) //valuables
                    newList.Add(item);
            }

            this.objectAffected.Clear();
            this.objectAffected = newList;
            localPlayerAffected = SemiFunc.LocalPlayerOverlapCheck(_affectRadius - 1.2f, antiGravAreaTransform.position);
        }
    }
}
