/*
 * Drives one held weapon, whether a player's or a bot's: WeaponController calls SetActive to equip
 * it and Fire or ReleaseBow to use it, and both of these start the FireAction coroutine.
 * FireAction takes the branch for the weapon type, plays sound and animation triggers, spends
 * magazine rounds or energy, and calls FireType for the hit itself: a jittered raycast for guns,
 * or arming WeaponController's melee trigger for melee. canFire blocks repeat shots until
 * shootDelay passes or WeaponRecharge refills the magazine. Update runs the per-frame timers for
 * minigun spin, muzzle flash, melee swing, bow draw and fishing, while LateUpdate stores the
 * player position that the fishing movement check compares against.
 */
using UnityEngine;
using System.Collections;

public class Weapon : MonoBehaviour
{
	public ItemType itemType;

	public WeaponShotType shotType;

	/// <summary>
	/// Length of the fishing wait in seconds; Update restarts fishTimer from this value each time
	/// the water check passes.
	/// </summary>
	public float fishTime = 20f;

	/// <summary>
	/// The catch roll succeeds when Random.value exceeds this, so 0.2 gives roughly an 80% chance
	/// per completed wait.
	/// </summary>
	public float fishingChance = 0.2f;

	public Fishing fishing;

	public bool fishIsCaught;

	public float fishTimer;

	public Transform arrowPlace;

	/// <summary>
	/// For a player's bow, this is loaded from Resources in Start when it is left unassigned.
	/// </summary>
	public Object arrowPrefab;

	public GameObject arrowObject;

	public Arrow arrow;

	/// <summary>
	/// Shared by bow and fishing rod: it counts down from bowPullTime after the first FireAction,
	/// and reaching zero sets bowIsPulled.
	/// </summary>
	private float bowPullTimer;

	public float bowPullTime = 1f;

	/// <summary>
	/// For the bow, true means an arrow is drawn and the next FireAction shoots it; for the rod,
	/// true means the line is out.
	/// </summary>
	public bool bowIsPulled;

	public string[] animationStrings =  {"punch", "attack1", "attack2", "attackSpear" };

	/// <summary>
	/// Counts down from swingTime once FireType starts a melee swing; while it is positive, Update
	/// keeps wp.isAttacking set.
	/// </summary>
	private float swingTimer;

	public float swingTime = 1f;

	/// <summary>
	/// Cleared when a swing starts and set when the swing times out or WeaponTrigger registers a
	/// hit, which stops Update from raising isAttacking again.
	/// </summary>
	public bool swingDone = true;

	public bool isBot;

	public bool hasSound;

	public bool isActive;

	public bool canFire = true;

	/// <summary>
	/// Energy cost of one melee swing; the swing happens only if the player's current energy is
	/// strictly greater than this.
	/// </summary>
	public int weight = 10;

	public string weaponName;

	public int baseDamage;

	public float Durability;

	public float DurabilityMax;

	/// <summary>
	/// Computed once in Start as baseDamage times DamageCoaf; gun hits deal a random value from 80%
	/// to 100% of it, e.g. 10 × 1.5 = 15 gives 12 to 15.
	/// </summary>
	public float damage;

	public float DamageCoaf;

	/// <summary>
	/// Multiplied by baseDamage in WeaponTrigger to get the damage dealt to TreeController objects,
	/// as is ResourcesCoafS.
	/// </summary>
	public float ResourcesCoafW;

	public float ResourcesCoafS;

	public bool infinityBullets;

	/// <summary>
	/// bulletsInMag is the number of loaded rounds; bulletsMag mirrors the backpack count of the
	/// bullet item, set by WeaponController.SetBullet; each reload uses one of those items and
	/// loads bulletsMagSize rounds.
	/// </summary>
	public int bulletsInMag;

	public int bulletsMag;

	public int bulletsMagSize;

	public float attackDistance = 100f;

	public float shootDelay;

	public float rechargeDelay;

	public GameObject weaponObject;

	private AudioSource sound;

	public AudioClip soundFire;

	public AudioClip soundRecharge;

	public WeaponType weaponType;

	/// <summary>
	/// Seconds the fireP flash object stays visible after a shot.
	/// </summary>
	private float fireBallTime = 0.1f;

	public float weaponGranade_force;

	public float weaponGranade_forceH;

	public float weaponGranade_rotation;

	public GameObject bulletPrefab;

	public bool isFlare;

	public WeaponController wp;

	public PlayerController playerController;

	/// <summary>
	/// Counted in frames, not seconds: FireType sets it to 10 on a hit that is not a target, and
	/// Update hides wp.fireFlare once it runs out.
	/// </summary>
	private int flareTime;

	/// <summary>
	/// Largest per-axis jitter added to a gun ray's origin; each axis gets a random value in
	/// ±OFFSET.
	/// </summary>
	public float OFFSET;

	public bool recharging;

	public bool isMiniGun;

	public Transform MiniGun_gun;

	public float MiniGun_speed;

	/// <summary>
	/// Spin of MiniGun_gun in degrees per frame: each shot adds 1.75, and Update multiplies it by
	/// 0.985 and caps it at MiniGun_speed.
	/// </summary>
	private float _minigunA;

	public bool fireBall;

	public GameObject fireP;

	private float fireBallTimer;

	public Animator animator;

	public Animator weaponAnimator;

	public AnimationType animationType;

	public Rigidbody playerRbody;

	/// <summary>
	/// Player position stored in LateUpdate, so during the next Update it holds the previous
	/// frame's position.
	/// </summary>
	private Vector3 oldpos;

	/// <summary>
	/// Bots keep only the parent WeaponController and damage; player setup needs wp's
	/// PlayerController, and a fishing rod takes the player's Rigidbody from it for the movement
	/// check in Update.
	/// </summary>
	private void Start()
	{
		damage = baseDamage * DamageCoaf;

		sound = GetComponent<AudioSource>();
		wp = GetComponentInParent<WeaponController>();

		if (!isBot)
		{
			if (wp != null)
				playerController = wp.GetComponent<PlayerController>();

			if (weaponType == WeaponType.Bow)
			{
				if (arrowPrefab == null)
				{
					arrowPrefab = Resources.Load("Prefabs/ArrowPrefab");
				}
			}

			if (weaponType == WeaponType.FishingRod)
			{
				if (playerRbody==null)
				playerRbody = playerController.GetComponent < Rigidbody >();
			}
		}
	}

	/// <summary>
	/// On equip, fires ChangeWeapon and sets Pose to the animation type on this animator and on the
	/// camera animator. weaponAnimator is given WeaponType from shotType on both equip and unequip.
	/// </summary>
	public void SetActive(bool on)
	{
		if (on) {
			isActive = true;

			if (animator != null) {
				animator.SetTrigger ("ChangeWeapon");
				animator.SetFloat ("Pose", (int)animationType);
			}

			if (wp.cameraAnimator != null) {
				wp.cameraAnimator.SetTrigger ("ChangeWeapon");
				wp.cameraAnimator.SetFloat ("Pose", (int)animationType);
			}
		} else {
			isActive = false;
		}

		if (weaponObject != null)
			weaponObject.SetActive (on);
		
			weaponAnimator.SetFloat("WeaponType",(float) shotType);

	}

	/// <summary>
	/// canFire stays false while an earlier FireAction waits out shootDelay or a reload runs, so
	/// holding fire, which calls this every frame, gives one shot per shootDelay.
	/// </summary>
	public void Fire()
	{
		if (isActive && canFire) {
			StartCoroutine ("FireAction");
		}
	}

	/// <summary>
	/// Branches are checked one after another, not as else-if; a bot's gun takes only the gun
	/// branch, so it fires once per call and only with bullets in the magazine.
	/// </summary>
	IEnumerator FireAction()
	{
		// Gun: spends one round, and after shootDelay an empty magazine starts WeaponRecharge;
		// otherwise firing is re-enabled. With infinityBullets the count never drops, so no reload
		// ever starts.
		if (bulletsInMag > 0  && weaponType == WeaponType.Gun) {
			canFire = false;

			if (fireBall) {
				fireBallTimer = fireBallTime;

				fireP.transform.Rotate (0, 0, UnityEngine.Random.Range (0, 180));

				fireP.SetActive (true);
			}

			if (weaponAnimator!=null) {
				weaponAnimator.SetTrigger("Attack");
            }

            if (wp.cameraAnimator != null) {
                wp.cameraAnimator.SetTrigger("Attack");
                wp.cameraAnimator.SetFloat("Pose", (int)animationType);
            }

            if (hasSound) {

				sound.clip = soundFire;
				sound.Play ();
			}

			FireType ();

			if (!infinityBullets) {
				bulletsInMag -= 1;

			}
			yield return new WaitForSeconds (shootDelay);

			if (bulletsInMag == 0) {
				StartCoroutine ("WeaponRecharge");
			} else {
				canFire = true;
			}
		}

		// Non-gun bot weapons fire on a plain delay; because of the else-if, a bot never reaches
		// the melee energy check.
		if (isBot && weaponType != WeaponType.Gun) {
			canFire = false;
			if (hasSound) {

				sound.clip = soundFire;
				sound.Play ();
			}

			FireType ();

			yield return new WaitForSeconds (shootDelay);
			canFire = true;
		} else if (weaponType == WeaponType.Melee && playerController.playerData.energyCurrent > weight) {
			canFire = false;
			if (hasSound) {

				sound.clip = soundFire;
				sound.Play ();
			}

			FireType ();
			playerController.playerData.ChangeEnergy (-weight);

			yield return new WaitForSeconds (shootDelay);
			canFire = true;

		}

		// The bow takes two calls. The first spawns an arrow at arrowPlace and starts the draw
		// timer. Once Update has set bowIsPulled, the next call shoots the arrow and spends a
		// round, using a Pose one above the draw pose.
		if (weaponType == WeaponType.Bow && bulletsInMag > 0) {
			if (bowIsPulled) {
				arrow.Shoot ();
				bowIsPulled = false;
				if (hasSound) {
					sound.clip = soundFire;
					sound.Play ();
				}


				if (animator != null) {
					animator.SetTrigger ("Attack");
					animator.SetFloat ("Pose", (int)animationType + 1);
				}

				if (wp.cameraAnimator != null) {
					wp.cameraAnimator.SetTrigger ("Attack");
					wp.cameraAnimator.SetFloat ("Pose", (int)animationType + 1);
				}

				if (weaponAnimator != null) {
					weaponAnimator.SetTrigger ("Attack");
				}

				if (!infinityBullets) {
					bulletsInMag -= 1;

				}

				yield return new WaitForSeconds (shootDelay);

				if (bulletsInMag == 0) {
					StartCoroutine ("WeaponRecharge");
				} else {
					canFire = true;

				}


			} else {
			
				arrowObject = Instantiate (arrowPrefab, arrowPlace.position, arrowPlace.rotation) as GameObject;
				arrowObject.transform.parent = arrowPlace;
				arrowObject.transform.localPosition = Vector3.zero;
				arrowObject.transform.localRotation = Quaternion.identity;
				arrow = arrowObject.GetComponentInChildren<Arrow> ();
				// canFire stays false through the draw, so held fire cannot spawn a second arrow;
				// only ReleaseBow, which does not check canFire, can start the shot.
				canFire = false;
				if (hasSound) {

					sound.clip = soundFire;
					sound.Play ();


				}

				if (animator != null) {
					animator.SetTrigger ("Attack");
					animator.SetFloat ("Pose", (int)animationType);
				}

				if (wp.cameraAnimator != null) {
					wp.cameraAnimator.SetTrigger ("Attack");
					wp.cameraAnimator.SetFloat ("Pose", (int)animationType);
				}

				if (weaponAnimator != null) {
					weaponAnimator.SetTrigger ("Attack");
				}

				bowPullTimer = bowPullTime;
			}
		}

		// The fishing rod uses the same two steps. A cast enables the tip collider and starts the
		// pull timer; the second call reels in, loots a Fish if one was caught and re-enables
		// firing.
		if (weaponType == WeaponType.FishingRod) {
			
		if (bowIsPulled) {
				if (fishIsCaught) {
					GameController.Instance.LootTheItem(ItemType.Fish);
					fishIsCaught = false;
				}
				bowIsPulled = false;
				if (hasSound) {
					sound.clip = soundFire;
					sound.Play ();
				}


				if (animator != null) {
					animator.SetTrigger ("Attack");
					animator.SetFloat ("Pose", (int)animationType + 1);
				}

				if (wp.cameraAnimator != null) {
					wp.cameraAnimator.SetTrigger ("Attack");
					wp.cameraAnimator.SetFloat ("Pose", (int)animationType + 1);
				}

				if (weaponAnimator != null) {
					weaponAnimator.SetTrigger ("Attack");
				}

				canFire = true;
				fishing.tipCollider.enabled = false;

			} else {
				canFire = false;
				if (hasSound) {

					sound.clip = soundFire;
					sound.Play ();


				}

				if (animator != null) {
					animator.SetTrigger ("Attack");
					animator.SetFloat ("Pose", (int)animationType);
				}

				if (wp.cameraAnimator != null) {
					wp.cameraAnimator.SetTrigger ("Attack");
					wp.cameraAnimator.SetFloat ("Pose", (int)animationType);
				}

				if (weaponAnimator != null) {
					weaponAnimator.SetTrigger ("Attack");
				}

				bowPullTimer = bowPullTime;
				fishing.tipCollider.enabled = true;
			}
		}
	}

	/// <summary>
	/// Called when fire is released; does nothing until the draw or cast is complete, and does not
	/// check canFire.
	/// </summary>
	public void ReleaseBow()
	{
		if (bowIsPulled) {
			StartCoroutine ("FireAction");
		}
	}


	/// <summary>
	/// Fills the loaded rounds to full without using up bulletsMag, but only while bulletsMag is
	/// positive.
	/// </summary>
	public void WeaponFix()
	{
		if (bulletsMag > 0) { 
			bulletsInMag = bulletsMagSize;
		}
	}

	/// <summary>
	/// Reloads at once, with no delay, sound or backpack removal; with bulletsMag at zero nothing
	/// changes, canFire included.
	/// </summary>
	public void WeaponRechargeNow()
	{
		if (bulletsMag > 0) {
			bulletsMag--;
			canFire = true;
			bulletsInMag = bulletsMagSize;
		}
	}
		
	/// <summary>
	/// After rechargeDelay, puts the weapon back at its stored local position. If bulletsMag is
	/// zero, canFire stays false until WeaponRechargeNow, for example through
	/// WeaponController.SetBullet, finds a positive count.
	/// </summary>
	IEnumerator WeaponRecharge()
	{
		
		canFire = false;
		recharging = true;
		if (hasSound) { 
			sound.clip = soundRecharge;
			sound.Play ();
		}

		Vector3 pos = transform.localPosition;
		weaponAnimator.SetTrigger ("Reloading");
		yield return new WaitForSeconds (rechargeDelay);
		transform.localPosition = pos;


		if (bulletsMag>0) {
			// Each reload removes one backpack item of the weapon's bullet type, looked up through
			// ItemsSetup.
			InventoryBackpack.Instance.RemoveItem (ItemsSetup.Instance.itemsDictionary [itemType].bullettype);

			bulletsMag--;
			canFire = true;
			bulletsInMag = bulletsMagSize;
			recharging = false;
		}
	}

	IEnumerator Fishing() {
		yield return new WaitForSeconds (2);

		fishTimer = fishTime;
	}
		
	/// <summary>
	/// Timers run only while the game is unpaused and the weapon is equipped; the flare countdown
	/// at the end runs regardless.
	/// </summary>
	void Update() {
		if (Time.timeScale > 0 && isActive) {
			if (isMiniGun) {
				// Decay comes before the cap: with MiniGun_speed 5, a spin of 6 becomes 5.91 and
				// is then capped to 5.
				_minigunA *= 0.985f;
				if (_minigunA > MiniGun_speed)
					_minigunA = MiniGun_speed;
				MiniGun_gun.Rotate (0, _minigunA, 0);
			}

			if (fireBall && fireBallTimer > 0) {
				fireBallTimer -= Time.deltaTime;
				if (fireBallTimer <= 0)
					fireP.SetActive (false);
			}

			// A melee swing lasts swingTime; when it runs out, Update clears isAttacking, marks
			// the swing done and disables the melee trigger, so a hit can register only inside
			// that window.
			if (weaponType == WeaponType.Melee) {
				if (swingTimer > 0) {
					swingTimer -= Time.deltaTime;
					if (!wp.isAttacking && !swingDone) {

						wp.isAttacking = true;
					}
				} else {
					if (wp.isAttacking) {
						wp.isAttacking = false;
						swingDone = true;
						wp.meleeTrigger.enabled = false;
					}
				}
			}


			if (weaponType == WeaponType.Bow && bowPullTimer > 0) {
				bowPullTimer -= Time.deltaTime;
				if (bowPullTimer <= 0) {

					bowIsPulled = true;
				}
			}

		if (weaponType == WeaponType.FishingRod) {
			if (bowPullTimer > 0) {
				bowPullTimer -= Time.deltaTime;
				if (bowPullTimer <= 0) {

					bowIsPulled = true;
				}
			}

			// The fishing checks use GameController's player transform, not this weapon's owner.
			Transform _player = GameController.Instance.playerController.gameObject.transform;

			// While the line is out and no wait is running, a 5-unit ray cast down from 3 units
			// ahead of and 3 above the player must hit the Water layer to start the wait; any
			// other collider reels in empty, and no hit at all retries next frame.
			if (bowIsPulled && fishTimer <= 0) {

				Debug.DrawRay(_player.position + 3 * _player.forward, Vector3.down);
                    RaycastHit rh;
				if (Physics.Raycast (_player.position + 3 * _player.forward + 3 * _player.up, Vector3.down, out rh, 5)) {

							if (rh.collider.gameObject.layer == LayerMask.NameToLayer ("Water")) {
								fishTimer = fishTime;
							} else {
								fishIsCaught = false;
								fishTimer = 0f;
								ReleaseBow ();

							}
						}
					}

				// Moving more than about 0.32 units since the last frame (0.1 squared distance)
				// reels in and loses any catch; ReleaseBow does nothing unless the line is out.
				if ((oldpos - _player.position).sqrMagnitude > 0.1f) {

								fishIsCaught = false;
								fishTimer = 0f;
								ReleaseBow ();

					}
			
                // A Rigidbody speed above about 0.32 units per second also drops the catch. When
                // the wait ends, one roll decides the fish; the rod branch of FireAction has no
                // yield, so ReleaseBow loots it within this call.
                if (bowIsPulled && fishTimer > 0) {
                    Debug.Log(playerRbody.velocity);
                    if (playerRbody.velocity.sqrMagnitude > .1f)
                    {
                        fishIsCaught = false;
                        ReleaseBow();

                    }

                    fishTimer -= Time.deltaTime;
					if (fishTimer <= 0) {
						if (!fishIsCaught && UnityEngine.Random.value > fishingChance) {
							fishIsCaught = true;
						}

						ReleaseBow ();

					}

				}
			}
		}

		// Frame countdown set by FireType; once it reaches zero, the shared fireFlare object is
		// hidden.
		if (isFlare) {
			if (flareTime > 0) {
				flareTime--;
			} else {
				if (wp.fireFlare.activeSelf) {
					wp.fireFlare.SetActive (false);
				}
			}
		}
	}

	/// <summary>
	/// Runs after every Update, so the next frame's movement check compares against this frame's
	/// position.
	/// </summary>
	void LateUpdate () {
        oldpos = GameController.Instance.playerController.gameObject.transform.position;
	}


	/// <summary>
	/// Carries out the effect of one attack; called only from FireAction, after sound and ammo
	/// handling.
	/// </summary>
	void FireType()
	{
		if (weaponType == WeaponType.Gun) {
				if (isMiniGun)
					_minigunA += 1.75f;
			// Jitter shifts the ray origin, not its direction, so shots stay parallel to forward;
			// the origin also starts 0.25 units ahead of the weapon.
			float x = UnityEngine.Random.Range (-1f, 1f) * OFFSET;
			float y = UnityEngine.Random.Range (-1f, 1f) * OFFSET;
			float z = UnityEngine.Random.Range (-1f, 1f) * OFFSET;
			Vector3 off = new Vector3 (x, y, z);
			Ray _ray = new Ray (transform.position + transform.forward * 0.25f + off, transform.forward);
			RaycastHit _hit;
			if (Physics.Raycast (_ray, out _hit, attackDistance)) {
                    Debug.DrawLine(_ray.origin, _hit.point, new Color(1f, 0f, 0f), 0.1f);

                    // Bots damage only objects tagged Player and players only objects tagged
                    // Animal, each for 80–100% of damage; any other hit moves the flare there when
                    // isFlare is set.
                    if (isBot) {
					if (_hit.collider.tag == "Player") {
							_hit.transform.GetComponent<PlayerController> ().GetHit (UnityEngine.Random.Range (damage * 0.8f, damage));
					} else {
							if (isFlare) {
								flareTime = 10;

								if (!wp.fireFlare.activeSelf) {
									wp.fireFlare.SetActive (true);
								}
								wp.fireFlare.transform.position = _hit.point;
							}

						}
				} else {
					if (_hit.collider.tag == "Animal") {
							_hit.transform.GetComponent<BotController> ().GetHit (UnityEngine.Random.Range (damage * 0.8f, damage));
					} else {
						if (isFlare) {
							flareTime = 10;

							if (!wp.fireFlare.activeSelf) {
								wp.fireFlare.SetActive (true);
							}
							wp.fireFlare.transform.position = _hit.point;
						}
					}
				}
			}
				
		} else {
			if (weaponType == WeaponType.Melee) {

					// The camera animator is triggered only when this weapon has its own animator.
					if (animator != null) {
						wp.cameraAnimator.SetTrigger ("Attack");
						wp.cameraAnimator.SetFloat ("Pose", (int)animationType);
					animator.SetTrigger ("Attack");
						animator.SetFloat ("Pose", (int)animationType);
						

					}

				if (weaponAnimator != null) {
					weaponAnimator.SetTrigger ("Attack");
				}

					if (fireBall) {
						fireBallTimer = fireBallTime;
						fireP.transform.Rotate (0, 0, UnityEngine.Random.Range (0, 180));

						fireP.SetActive (true);
					}

                    // Arms the shared melee collider; WeaponTrigger handles the first contact, and
                    // Update disarms the collider when swingTimer ends.
                    wp.meleeTrigger.enabled = true;
                    swingTimer = swingTime;
                    swingDone = false;

                } else if (weaponType == WeaponType.Grenade) {

                }
            }

        }


    
}
