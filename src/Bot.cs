/*
 * Drives a computer-controlled army on a networked 2D battlefield. The server runs movement,
 * targeting, charges, pickups and spear throws each physics step, and ClientRpc methods copy the
 * resulting changes onto each client's Citizen objects. StartBot must run on the server first: it
 * finds the Area rigidbody and its child renderers, tells clients to do the same through RpcStart,
 * and sets StartGame, without which FixedUpdate does nothing. On the server, Add and ApplyAttack
 * recompute Count, collider radius and Speed, then call RpcAdd or RpcApplyAttack to create or
 * destroy Citizen objects. A charge spans several steps: Attack queues it, InAttack carries it
 * until the group slows, and AttackList with DistList collect who is hit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public partial class Bot : NetworkBehaviour
{
	public Bot()
	{
		this.citizen = new List<Citizen>();
		// Energy starts at its cap of 10, so a new bot can charge twice before it has to
		// regenerate.
		this.Energy = 10f;
		this.AttackList = new List<GameObject>();
		this.DistList = new List<float>();
	}

	private void Start()
	{
	}

	private void FixedUpdate()
	{
		if (!this.StartGame)
		{
			return;
		}
		if (this.Banner != null)
		{
			// Sorting by negative height makes lower objects draw in front, for example y = 1.5
			// gives order -150 and y = -1 gives 100.
			this.Banner.sortingOrder = (int)(-this.Area.transform.position.y * 100f);
		}
		if (this.BannerText != null)
		{
			this.BannerText.GetComponent<MeshRenderer>().sortingOrder = (int)(-this.Area.transform.position.y * 100f);
		}
		// Everything below is simulation and runs only on the server; clients only receive its
		// results through the Rpc methods.
		if (!base.isServer)
		{
			return;
		}
		if (this.Energy < 10f)
		{
			// Regeneration is faster for small armies, for example Count 4 at a 0.02 s step adds
			// 0.02 + 0.5 / 20 = 0.045 per step. It is applied only while below 10, so one step can
			// overshoot the cap slightly.
			this.Energy += Time.deltaTime + 2f / this.Count / 20f;
		}
		// A queued charge costs 5 energy. Attack is cleared either way, so a request made with too
		// little energy is dropped, not kept for later.
		if (this.Attack && !this.InAttack)
		{
			if (this.Energy >= 5f)
			{
				this.Energy -= 5f;
				this.CanMove = false;
				this.InAttack = true;
				this.c_attack = this.Area.transform.position;
				// The direction is frozen at launch, so later retargeting in this method cannot
				// bend a charge that is already running.
				this.attack_dir = this.direction;
				this.RpcAttack(this.Speed * 3f);
				this.RpcStartMove();
			}
			this.Attack = false;
		}
		if (this.InAttack)
		{
			// The charge moves at three times normal speed and puts the body to sleep once it is
			// 0.6 + Speed away from the start point, which ends the dash.
			this.Area.MovePosition(this.Area.position + this.attack_dir * Time.deltaTime * this.Speed * 3f);
			if (Vector3.Distance(this.c_attack, this.Area.position) >= 0.6f + this.Speed)
			{
				this.Area.Sleep();
			}
			Vector3 currentPosition = this.Area.transform.position;
			// Speed is measured from the position change since the previous step. mLastPosition is
			// only updated during a charge, so the first step compares against where the last
			// charge ended.
			float currentSpeed = (currentPosition - this.mLastPosition).magnitude / Time.deltaTime;
			this.mLastPosition = currentPosition;
			// Hits are resolved only once the group has nearly stopped (below 0.5 units per
			// second), using the targets gathered while moving.
			if (currentSpeed < 0.5f)
			{
				for (int i = 0; i < this.AttackList.Count; i++)
				{
					GameObject victim = this.AttackList[i];
					if (victim == null)
					{
						continue;
					}
					if (victim.tag == "Player")
					{
						// Damage grows with closeness relative to this army's radius. For example,
						// radius 0.4 and distance 0.3 give 1, so Count 6 deals 1 * 6 / 2 = 3;
						// distance 0.1 gives 4, which is 2 or more, so the full Count of 6 is
						// dealt.
						int damage = (int)(this.Area.GetComponent<CircleCollider2D>().radius / this.DistList[i]);
						damage = (damage < 2) ? (damage * this.Count / 2) : this.Count;
						// Players are reached through their parent's PlayerConnectionObject, while
						// bots take damage directly through ApplyAttack on the server.
						victim.transform.parent.gameObject.GetComponent<PlayerConnectionObject>().RpcApplyAttack(damage);
					}
					else if (victim.tag == "Bot")
					{
						int damage = (int)(this.Area.GetComponent<CircleCollider2D>().radius / this.DistList[i]);
						damage = (damage < 2) ? (damage * this.Count / 2) : this.Count;
						victim.GetComponent<Bot>().ApplyAttack(damage);
					}
				}
				// The two lists are cleared together because they share indexes, and movement
				// resumes at the normal 1.2x citizen speed.
				this.AttackList.Clear();
				this.DistList.Clear();
				this.CanMove = true;
				this.InAttack = false;
				this.Area.Sleep();
				this.RpcEndMove();
				this.RpcAttack(this.Speed * 1.2f);
			}
		}
		// The pickup radius widens with army size, for example 20 citizens give 0.3 + 1 = 1.3. The
		// break after each pickup limits the bot to one Mob or Hasta per step.
		Collider2D[] nearby = Physics2D.OverlapCircleAll(this.Area.transform.position, 0.3f + this.citizen.Count / 20f);
		for (int j = 0; j < nearby.Length; j++)
		{
			GameObject other = nearby[j].gameObject;
			if (other.tag == "Mob")
			{
				this.Add();
				NetworkServer.Destroy(other);
				break;
			}
			if (other.tag == "Hasta")
			{
				this.AddHasta();
				NetworkServer.Destroy(other);
				other.GetComponent<CircleCollider2D>().enabled = false;
				break;
			}
			// During a charge, each other Player or Bot in range is recorded once, and only its
			// closest distance is kept, which is what the damage formula uses.
			if (this.InAttack && (other.tag == "Player" || other.tag == "Bot") && other != this.Area.gameObject && this.Count > 0)
			{
				float distance = Vector2.Distance(other.transform.position, this.Area.transform.position);
				int index = this.AttackList.IndexOf(other);
				if (index < 0)
				{
					this.AttackList.Add(other);
					this.DistList.Add(distance);
				}
				else if (this.DistList[index] > distance)
				{
					// A punch animation is sent each time a recorded target is found closer than
					// before.
					this.RpcPunch();
					this.DistList[index] = distance;
				}
			}
		}
		if (this.CanMove)
		{
			this.Area.MovePosition(this.Area.position + this.direction * Time.deltaTime * this.Speed * 1.2f);
			Vector2 velocity = this.Area.GetRelativePointVelocity(this.Area.transform.position);
			// The once flag makes the start and stop walking RPCs fire only when the moving state
			// changes, not on every step.
			if (velocity.magnitude > 0.1f && !this.Obstacle)
			{
				if (!this.once)
				{
					this.RpcStartMove();
					this.once = true;
				}
			}
			else if (this.once)
			{
				this.RpcEndMove();
				this.once = false;
			}
		}
		// Targets are re-chosen at random intervals of 0.5 to 2 seconds, not every step.
		this.t_change -= Time.deltaTime;
		if (this.t_change <= 0f)
		{
			if (this.Target == null)
			{
				Collider2D[] around = Physics2D.OverlapCircleAll(base.transform.position, 5f);
				for (int n = 0; n < around.Length; n++)
				{
					GameObject candidate = around[n].gameObject;
					// Within 5 units, a Mob is preferred, and a loose spear counts only while
					// fewer than 3 are held.
					if (candidate.tag == "Mob" || (this.Hasts < 3f && candidate.tag == "Hasta"))
					{
						this.Target = around[n].transform;
						break;
					}
				}
				if (this.Target == null)
				{
					for (int o = 0; o < around.Length; o++)
					{
						GameObject rival = around[o].gameObject;
						if (rival == base.gameObject)
						{
							continue;
						}
						bool weaker;
						if (rival.tag == "Player")
						{
							weaker = around[o].transform.parent.gameObject.GetComponent<PlayerConnectionObject>().Count < this.Count;
						}
						else if (rival.tag == "Bot")
						{
							weaker = rival.GetComponent<Bot>().Count < this.Count;
						}
						else
						{
							continue;
						}
						// Any rival with fewer troops becomes the target. For stronger rivals more
						// than 1 unit away, the bot throws a volley instead, and may throw at
						// several of them in one scan while spears last.
						if (weaker)
						{
							this.Target = around[o].transform;
							break;
						}
						if (this.Hasts > 0f && Vector2.Distance(rival.transform.position, base.transform.position) > 1f)
						{
							Vector2 toRival = new Vector2(rival.transform.position.x - base.transform.position.x, rival.transform.position.y - base.transform.position.y);
							this.HastaThrow(base.transform.position + new Vector3(toRival.x, toRival.y, 0f) * 0.5f, toRival);
						}
					}
				}
				// As a last resort, the bot heads for any Mob in the scene, however far away.
				if (this.Target == null && GameObject.FindGameObjectsWithTag("Mob").Length > 0)
				{
					this.Target = GameObject.FindGameObjectWithTag("Mob").transform;
				}
			}
			else if (this.Target.gameObject.tag == "Player" || this.Target.gameObject.tag == "Bot")
			{
				// While a Player or Bot is targeted, each re-evaluation also throws a volley at it
				// if it is more than 1 unit away and spears are held.
				if (this.Hasts > 0f && Vector2.Distance(this.Target.position, base.transform.position) > 1f)
				{
					Vector2 toTarget = new Vector2(this.Target.position.x - base.transform.position.x, this.Target.position.y - base.transform.position.y);
					this.HastaThrow(base.transform.position + new Vector3(toTarget.x, toTarget.y, 0f) * 0.5f, toTarget);
				}
			}
			this.t_change = UnityEngine.Random.Range(0.5f, 2f);
		}
		// A charge is only considered with a target, at least 5 energy and more than 2 troops.
		if (this.Target != null && this.Energy >= 5f && this.Count > 2)
		{
			Collider2D[] inReach = Physics2D.OverlapCircleAll(base.transform.position, 0.6f + this.Speed);
			for (int r = 0; r < inReach.Length; r++)
			{
				GameObject enemy = inReach[r].gameObject;
				if (enemy == base.gameObject)
				{
					continue;
				}
				if (enemy.tag == "Player")
				{
					// Random.Range(0, d * 10) never exceeds d * 10, so a Player closer than the
					// reach 0.6 + Speed is always charged.
					if (UnityEngine.Random.Range(0f, Vector2.Distance(enemy.transform.position, base.transform.position) * 10f) < (0.6f + this.Speed) * 10f)
					{
						Vector3 enemyPosition = enemy.transform.position;
						Vector2 charge = new Vector2(enemyPosition.x + UnityEngine.Random.Range(-0.1f, 0.1f) - base.transform.position.x, enemyPosition.y + UnityEngine.Random.Range(-0.1f, 0.1f) - base.transform.position.y);
						this.direction = charge.normalized;
						this.Attack = true;
						this.Target = null;
						this.t_change = UnityEngine.Random.Range(0.4f, 0.7f);
					}
				}
				else if (enemy.tag == "Bot" && UnityEngine.Random.Range(0f, Vector2.Distance(enemy.transform.position, base.transform.position) * 10f) < (0.6f + this.Speed) * 5f)
				{
					Vector3 enemyPosition = enemy.transform.position;
					// Aim jitter is ±0.5 against bots but ±0.1 against players. The loop does not
					// break, so a later enemy in the array can overwrite the chosen direction.
					Vector2 charge = new Vector2(enemyPosition.x + UnityEngine.Random.Range(-0.5f, 0.5f) - base.transform.position.x, enemyPosition.y + UnityEngine.Random.Range(-0.5f, 0.5f) - base.transform.position.y);
					this.direction = charge.normalized;
					this.Attack = true;
					// Clearing Target and shortening t_change makes the bot pick a new target soon
					// after the charge.
					this.Target = null;
					this.t_change = UnityEngine.Random.Range(0.5f, 0.7f);
				}
			}
		}
		if (this.Target != null)
		{
			this.NowPos.y = this.Target.position.y - base.transform.position.y;
			this.NowPos.x = this.Target.position.x - base.transform.position.x;
			// once_x remembers which way the citizens face, so X_set is sent only when the target
			// crosses from one side to the other.
			if (this.NowPos.x > 0f)
			{
				if (!this.once_x)
				{
					for (int i = 0; i < this.citizen.Count; i++)
					{
						this.citizen[i].X_set(false);
					}
					this.RpcSetX(false);
					this.once_x = true;
				}
			}
			else if (this.once_x)
			{
				for (int i = 0; i < this.citizen.Count; i++)
				{
					this.citizen[i].X_set(true);
				}
				this.RpcSetX(true);
				this.once_x = false;
			}
			Vector2 heading = new Vector2(this.Target.position.x - base.transform.position.x, this.Target.position.y - base.transform.position.y);
			this.direction = heading.normalized;
		}
		else if (!this.Attack)
		{
			// With no target and no queued charge the bot stands still. A queued charge keeps the
			// direction set for it.
			this.direction = Vector2.zero;
		}
	}

	[Command]
	public void CmdSendAttack()
	{
		
	}

	[Command]
	private void CmdAdd(GameObject c)
	{
		if (c != null && c.tag == "Mob")
		{
			NetworkServer.Destroy(c);
		}
		// The Mob is destroyed only when the passed object is really tagged Mob, but RpcAdd is
		// sent in every case.
		this.RpcAdd();
	}

	[Command]
	private void CmdStartMove()
	{
		this.RpcStartMove();
	}

	[Command]
	private void CmdEndMove()
	{
		this.RpcEndMove();
	}

	[Command]
	private void CmdSetX(bool x)
	{
		this.RpcSetX(x);
	}

	[Command]
	private void CmdPunch()
	{
		this.RpcPunch();
	}

	[ClientRpc]
	public void RpcApplyAttack(int c)
	{
		if (this.Count > 0)
		{
			this.PlayAudioClip(this.hit_clip, 1f);
			// Count drops by the full damage, but at most that many Citizen objects exist to
			// remove. They are taken from the end of the list, so citizens[0], which RpcAdd copies
			// from, stays as long as any remain.
			this.Count -= c;
			for (int i = 0; i < c; i++)
			{
				if (this.citizen.Count > 0)
				{
					Citizen removed = this.citizen[this.citizen.Count - 1];
					this.citizen.Remove(removed);
					UnityEngine.Object.Destroy(removed.gameObject);
				}
			}
			this.BannerText.text = string.Empty + this.citizen.Count;
			this.Area.GetComponent<CircleCollider2D>().radius = 0.2f + this.citizen.Count / 25f;
			this.Shadow.transform.localScale = new Vector3(this.Area.GetComponent<CircleCollider2D>().radius * 2f, this.Area.GetComponent<CircleCollider2D>().radius * 2f, 1f);
			if (this.citizen.Count < 35)
			{
				// Speed falls with the square of army size, for example 15 citizens give 2 - 0.5 *
				// 0.5 = 1.75 and 30 give 1. From 35 upward this method uses 0.5 - Count / 100.
				this.Speed = 2f - this.citizen.Count / 30f * (this.citizen.Count / 30f);
			}
			else
			{
				this.Speed = 0.5f - this.Count / 100f;
			}
			for (int j = 0; j < this.citizen.Count; j++)
			{
				this.citizen[j].speed = this.Speed * 1.2f;
			}
		}
	}

	private void HastaThrow(Vector3 vec, Vector2 dir)
	{
		// Each volley uses up one held spear.
		this.Hasts -= 1f;
		// Three spears are spawned at the same point, which is halfway to the target.
		GameObject spear = UnityEngine.Object.Instantiate<GameObject>(this.hasta_pref, new Vector3(vec.x, vec.y, 0f), this.hasta_pref.transform.rotation);
		// Each spear gets its own ±0.08 jitter on the aim vector.
		spear.transform.rotation = Quaternion.AngleAxis(Mathf.Atan2(dir.y + UnityEngine.Random.Range(-0.08f, 0.08f), dir.x + UnityEngine.Random.Range(-0.08f, 0.08f)) * Mathf.Rad2Deg, Vector3.forward);
		// Each spear is given this army's Area object as IgnoreObject before it is spawned on the
		// network.
		spear.GetComponent<Hasta>().IgnoreObject = this.Area.gameObject;
		NetworkServer.Spawn(spear);
		GameObject rightSpear = UnityEngine.Object.Instantiate<GameObject>(this.hasta_pref, new Vector3(vec.x, vec.y, 0f), this.hasta_pref.transform.rotation);
		rightSpear.transform.rotation = Quaternion.AngleAxis(Mathf.Atan2(dir.y + UnityEngine.Random.Range(-0.08f, 0.08f), dir.x + UnityEngine.Random.Range(-0.08f, 0.08f)) * Mathf.Rad2Deg, Vector3.forward);
		// The side spears are shifted along the perpendicular of dir. dir is not normalized, so
		// the spread grows with distance: dir (2, 0) moves this spear by (0, -0.6).
		rightSpear.transform.position += new Vector3(dir.y, -dir.x, 0f) * 0.3f;
		rightSpear.GetComponent<Hasta>().IgnoreObject = this.Area.gameObject;
		NetworkServer.Spawn(rightSpear);
		GameObject leftSpear = UnityEngine.Object.Instantiate<GameObject>(this.hasta_pref, new Vector3(vec.x, vec.y, 0f), this.hasta_pref.transform.rotation);
		leftSpear.transform.rotation = Quaternion.AngleAxis(Mathf.Atan2(dir.y + UnityEngine.Random.Range(-0.08f, 0.08f), dir.x + UnityEngine.Random.Range(-0.08f, 0.08f)) * Mathf.Rad2Deg, Vector3.forward);
		leftSpear.transform.position += new Vector3(-dir.y, dir.x, 0f) * 0.3f;
		leftSpear.GetComponent<Hasta>().IgnoreObject = this.Area.gameObject;
		NetworkServer.Spawn(leftSpear);
	}

	[ClientRpc]
	public void RpcAdd()
	{
		// The army is capped at 50, and calls at the cap do nothing.
		if (this.Count < 50)
		{
			this.PlayAudioClip(this.add_clip, 1f);
			this.Count++;
			Citizen newCitizen = UnityEngine.Object.Instantiate<GameObject>(this.sold_pref, this.Area.transform.position, this.sold_pref.transform.rotation).GetComponent<Citizen>();
			newCitizen.targret_move = this.Area.transform;
			newCitizen.Area = this.Area.gameObject;
			if (this.citizen.Count >= 1)
			{
				// A new citizen copies its move state, speed and facing from the first citizen, so
				// it joins already matching the group.
				newCitizen.move = this.citizen[0].move;
				if (this.citizen[0].move)
				{
					newCitizen.StartMove();
				}
				newCitizen.speed = this.citizen[0].speed;
				newCitizen.sprite.flipX = this.citizen[0].sprite.flipX;
			}
			this.citizen.Add(newCitizen);
			this.Area.GetComponent<CircleCollider2D>().radius = 0.2f + this.citizen.Count / 25f;
			if (this.citizen.Count < 35)
			{
				this.Speed = 2f - this.citizen.Count / 30f * (this.citizen.Count / 30f);
			}
			else
			{
				// This is the over-35 branch. Unlike RpcApplyAttack it uses 0.8 - Count / 100.
				this.Speed = 0.8f - this.Count / 100f;
			}
			for (int i = 0; i < this.citizen.Count; i++)
			{
				this.citizen[i].speed = this.Speed * 1.2f;
			}
			this.BannerText.text = string.Empty + this.citizen.Count;
			this.Shadow.transform.localScale = new Vector3(this.Area.GetComponent<CircleCollider2D>().radius * 2f, this.Area.GetComponent<CircleCollider2D>().radius * 2f, 1f);
		}
	}

	public void AddHasta()
	{
		this.Hasts += 1f;
	}

	public void Add()
	{
		if (this.Count < 50)
		{
			this.Count++;
			// The server sizes the collider from Count, for example 10 troops give a radius of 0.2
			// + 0.4 = 0.6. This radius is also the numerator in charge damage.
			this.Area.GetComponent<CircleCollider2D>().radius = 0.2f + this.Count / 25f;
			if (this.Count < 35)
			{
				this.Speed = 2f - this.Count / 30f * (this.Count / 30f);
			}
			else
			{
				this.Speed = 0.5f;
			}
			this.RpcAdd();
		}
	}

	public void ApplyAttack(int c)
	{
		if (this.Count > 0)
		{
			this.Count -= c;
			this.Area.GetComponent<CircleCollider2D>().radius = 0.2f + this.Count / 25f;
			if (this.Count < 35)
			{
				this.Speed = 2f - this.Count / 30f * (this.Count / 30f);
			}
			else
			{
				this.Speed = 0.8f - this.Count / 100f;
			}
			this.RpcApplyAttack(c);
			// At zero or fewer troops the bot is untagged first, so tag checks in the scans above
			// no longer match it. It is then reported for the win check, halted, and removed from
			// the network.
			if (this.Count <= 0)
			{
				base.gameObject.tag = "Untagged";
				GameObject.Find("NetworkManager").GetComponent<NetworkManagerSample>().CheckToWin();
				this.StartGame = false;
				NetworkServer.Destroy(base.gameObject);
			}
		}
	}

	[ClientRpc]
	private void RpcSetArea(GameObject a)
	{
		this.Area = a.GetComponent<Rigidbody2D>();
		this.BannerText = this.Area.transform.Find("text").GetComponent<TextMesh>();
		this.NameText = this.Area.transform.Find("name").GetComponent<TextMesh>();
		this.Shadow = this.Area.transform.Find("shadow").GetComponent<SpriteRenderer>();
		this.Banner = this.Area.transform.Find("banner").GetComponent<SpriteRenderer>();
		// This reads the Color field, so Color must already be set when this runs.
		this.Banner.sprite = this.Banner_Sprite[this.Color];
		a.transform.parent = base.transform;
		this.StartGame = true;
	}

	[ClientRpc]
	private void RpcStartMove()
	{
		for (int i = 0; i < this.citizen.Count; i++)
		{
			this.citizen[i].move = true;
			this.citizen[i].StartMove();
		}
	}

	[ClientRpc]
	private void RpcEndMove()
	{
		for (int i = 0; i < this.citizen.Count; i++)
		{
			this.citizen[i].move = false;
			this.citizen[i].EndMove();
		}
	}

	[ClientRpc]
	private void RpcSetX(bool x)
	{
		for (int i = 0; i < this.citizen.Count; i++)
		{
			this.citizen[i].X_set(x);
		}
	}

	[ClientRpc]
	private void RpcPunch()
	{
		for (int i = 0; i < this.citizen.Count; i++)
		{
			this.citizen[i].Punch();
		}
	}

	[ClientRpc]
	private void RpcAttack(float s)
	{
		this.PlayAudioClip(this.walk_clip, 1f);
		for (int i = 0; i < this.citizen.Count; i++)
		{
			this.citizen[i].speed = s;
			this.citizen[i].StartMove();
		}
	}

	[ClientRpc]
	public void RpcStart(int color, string name)
	{
		this.Area = base.GetComponent<Rigidbody2D>();
		this.BannerText = this.Area.transform.Find("text").GetComponent<TextMesh>();
		this.NameText = this.Area.transform.Find("name").GetComponent<TextMesh>();
		this.Shadow = this.Area.transform.Find("shadow").GetComponent<SpriteRenderer>();
		this.Banner = this.Area.transform.Find("banner").GetComponent<SpriteRenderer>();
		this.Banner.sprite = this.Banner_Sprite[color];
		base.transform.parent = base.transform;
		// Order 1000 draws the name above anything sorted by height, for example an object at y =
		// -5 gets order 500.
		this.NameText.GetComponent<MeshRenderer>().sortingOrder = 1000;
		this.NameText.text = name;
		this.Name = name;
		this.StartGame = true;
		this.Color = color;
	}

	public void StartBot(int color, string name)
	{
		// This is the server-side twin of RpcStart: it performs the same lookups, then sends
		// RpcStart and adds the first soldier. StartGame is set last, after that setup.
		this.Area = base.GetComponent<Rigidbody2D>();
		this.BannerText = this.Area.transform.Find("text").GetComponent<TextMesh>();
		this.NameText = this.Area.transform.Find("name").GetComponent<TextMesh>();
		this.Shadow = this.Area.transform.Find("shadow").GetComponent<SpriteRenderer>();
		this.Banner = this.Area.transform.Find("banner").GetComponent<SpriteRenderer>();
		this.Banner.sprite = this.Banner_Sprite[color];
		base.transform.parent = base.transform;
		this.NameText.GetComponent<MeshRenderer>().sortingOrder = 1000;
		this.NameText.text = name;
		this.Name = name;
		this.RpcStart(color, name);
		this.Add();
		this.StartGame = true;
		this.Color = color;
	}

	private void PlayAudioClip(AudioClip clip, float volume)
	{
		// A temporary object carries the sound at the bot's position and is destroyed once the
		// clip has finished.
		GameObject audioObject = new GameObject("One shot audio");
		audioObject.transform.position = base.transform.position;
		AudioSource source = audioObject.AddComponent<AudioSource>();
		source.spatialBlend = 0.8f;
		source.minDistance = 0.3f;
		source.maxDistance = 2f;
		source.clip = clip;
		source.volume = volume;
		// A random pitch of ±5% keeps repeated sounds from sounding identical.
		source.pitch = UnityEngine.Random.Range(0.95f, 1.05f);
		source.Play();
		UnityEngine.Object.Destroy(audioObject, clip.length);
	}

	/// <summary>
	/// The rigidbody that moves the army. Overlap scans, charges and citizen following all use its
	/// position.
	/// </summary>
	public Rigidbody2D Area;

	public Transform Target;

	[Space(10f)]
	public TextMesh BannerText;

	public TextMesh NameText;

	public SpriteRenderer Shadow;

	public SpriteRenderer Banner;

	[Space(10f)]
	public List<Citizen> citizen;

	public Sprite[] Banner_Sprite;

	public GameObject sold_pref;

	public GameObject hasta_pref;

	[Space(10f)]
	public string Name;

	public int Color;

	public float t_attack;

	public int Count;

	public float Speed;

	/// <summary>
	/// Energy ranges from 0 to about 10, and each charge costs 5.
	/// </summary>
	public float Energy;

	/// <summary>
	/// The number of held spears. Each volley spends one and each pickup adds one.
	/// </summary>
	private float Hasts;

	/// <summary>
	/// Countdown in seconds to the next target re-evaluation.
	/// </summary>
	public float t_change;

	public Vector2 direction;

	public Vector2 NowPos;

	public Vector2 attack_dir;

	public Vector3 c_attack;

	public Vector3 mLastPosition;

	[Space(10f)]
	private bool once;

	private bool once_x;

	public LayerMask mask;

	public bool CanMove;

	public bool Obstacle;

	public bool StartGame;

	public bool Attack;

	public bool InAttack;

	/// <summary>
	/// Parallel to DistList: the same index holds a hit object and its closest distance during the
	/// current charge.
	/// </summary>
	public List<GameObject> AttackList;

	public List<float> DistList;

	[Space(10f)]
	public AudioClip hit_clip;

	public AudioClip add_clip;

	public AudioClip hasta_clip;

	public AudioClip walk_clip;
}
