/*
 * Plays out a multi-step move for a helper unit on a grid maze, and attacks cells flagged as
 * holding an enemy, a C1 object or a C0 object. EarnListMove turns relative steps into absolute
 * cells and calls CheckMoveAgain. CheckMoveAgain either starts the move coroutine for the next
 * cell or skips that step by shifting the rest of the path. The skip happens when the cell is out
 * of bounds, holds the player or is blocked. Each run of move slides one cell, calls CheckThisPos
 * to clear what it attacked, then tests and starts the next step itself. Grid state lives on the
 * MyGameManager object, and SupportMoveComplete stays false until the sequence ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SupportController : MonoBehaviour
{		
		/// <summary>
		/// Its Animator receives the "run", "attack" and "stay" triggers set by move and by every
		/// path that ends a sequence.
		/// </summary>
		public GameObject animObject;		
		/// <summary>
		/// Instantiated 0.75 units above each object that CheckThisPos clears.
		/// </summary>
		public GameObject effectPrefab;
		
		bool isMoving;
		
		/// <summary>
		/// Index into listMove of the step being tried or played; it returns to 0 whenever a
		/// sequence finishes.
		/// </summary>
		int numMoving;
		/// <summary>
		/// Progress from 0 to 1 of the current slide; move resets it before each leg because the
		/// previous leg leaves it at 1 or more.
		/// </summary>
		float t;

		/// <summary>
		/// Multiplier on the slide speed; move sets it to 1 at every step.
		/// </summary>
		float factor;
		/// <summary>
		/// Each frame adds deltaTime * moveSpeed / gridSize to the progress, so one leg or attack
		/// pause lasts gridSize / moveSpeed seconds, e.g. 0.5 s for gridSize 1 and moveSpeed 2.
		/// </summary>
		public float moveSpeed;
		/// <summary>
		/// The unit's grid cell; move updates it only after a step has finished, so during a step
		/// it still names the starting cell.
		/// </summary>
		public int CurrentX;
		public int CurrentY;
		/// <summary>
		/// The cell a slide starts from. EarnListMove borrows these fields as a running cursor
		/// while building listMove, then sets them back to CurrentX and CurrentY.
		/// </summary>
		int OldCurrentX;
		int OldCurrentY;

		public GameObject Game;
		public GameObject Player;
		/// <summary>
		/// Number of steps in the current sequence; EarnListMove replaces the default with the
		/// list's count.
		/// </summary>
		int maxMove = 3;
		/// <summary>
		/// Absolute grid cells to visit in order, with z always 0; skipping a step rewrites the
		/// entries in place.
		/// </summary>
		List<Vector3> listMove = new List<Vector3>();

		/// <summary>
		/// False from EarnListMove until a sequence ends. Every ending path also clears listMove,
		/// resets numMoving and sets the "stay" trigger.
		/// </summary>
		public bool SupportMoveComplete = true;
		/// <summary>
		/// 0 when facing +x with no rotation, 1 when turned -180 degrees about y; move uses it to
		/// pick which side of a target to stop on.
		/// </summary>
		int numRotate;

		/// <summary>
		/// Looks up the manager and the player by object name, so both must exist in the scene,
		/// then tints every child renderer black.
		/// </summary>
		void Start()
		{
				Game = GameObject.Find("MyGameManager");
				Player = GameObject.Find("Player");
				OldCurrentX = CurrentX;
				OldCurrentY = CurrentY;
				Renderer[] renderers = GetComponentsInChildren<Renderer>();

				foreach (Renderer r in renderers) {
						r.material.color = Color.black;
				}
		}

		void Update()
		{
		
		}

		/// <summary>
		/// Coroutine for one step to listMove[numMoving]. It leaves the current cell and turns
		/// toward the target, then either runs there or attacks first and then moves in. Finally it
		/// marks the new cell and starts the next step or ends the sequence.
		/// </summary>
		public IEnumerator move()
		{
				// Frees the current cell in both wall layers and turns the tile object named "x,y"
				// white before leaving it.
				Game.GetComponent<MyGameManager>().removeWall(CurrentX, CurrentY);
				Game.GetComponent<MyGameManager>().removeWallE2(CurrentX, CurrentY);
				GameObject.Find(CurrentX + "," + CurrentY).GetComponent<Renderer>().material.color = Color.white;
				t = 0f;
				factor = 1f;
				// Facing follows only the horizontal direction, so a purely vertical step keeps
				// the old rotation. The previous entry holds the current cell, either because that
				// step was played or because a skip shifted it onto the current cell.
				if (numMoving > 0) {
						if ((int)listMove[numMoving].x > (int)listMove[numMoving - 1].x) {
								Vector3 eulerAngles = new Vector3(0, 0, 0);
								numRotate = 0;
								transform.rotation = Quaternion.Euler(eulerAngles);
						} else if ((int)listMove[numMoving].x < (int)listMove[numMoving - 1].x) {
								Vector3 eulerAngles = new Vector3(0, -180, 0);
								numRotate = 1;
								transform.rotation = Quaternion.Euler(eulerAngles);
						}
				} else {
						// The first step of a sequence compares against the start cell instead.
						if ((int)listMove[numMoving].x > OldCurrentX) {
								Vector3 eulerAngles = new Vector3(0, 0, 0);
								numRotate = 0;
								transform.rotation = Quaternion.Euler(eulerAngles);
						} else if ((int)listMove[numMoving].x < OldCurrentX) {
								Vector3 eulerAngles = new Vector3(0, -180, 0);
								numRotate = 1;
								transform.rotation = Quaternion.Euler(eulerAngles);
						}
				}

				// The attack path is taken only when the target holds an enemy, a C1 object or a
				// C0 object.
				bool isEnemy = false;
				bool isC1 = false;
				bool isC0 = false;
				if (Game.GetComponent<MyGameManager>().grid[(int)listMove[numMoving].x, (int)listMove[numMoving].y].IsEnemy) {
						isEnemy = true;
				}
				if (Game.GetComponent<MyGameManager>().grid[(int)listMove[numMoving].x, (int)listMove[numMoving].y].IsC1) {
						isC1 = true;
				}
				if (Game.GetComponent<MyGameManager>().grid[(int)listMove[numMoving].x, (int)listMove[numMoving].y].IsC0) {
						isC0 = true;
				}
				if (isEnemy || isC1 || isC0) {
						int tY = (int)listMove[numMoving].y;
						// Same row: play the attack during one timed pause, clear the target, then
						// slide straight into it.
						if (tY == OldCurrentY) {
								animObject.GetComponent<Animator>().SetTrigger("attack");						
								float t2 = 0f;
								while (t2 < 1f) {
										t2 += Time.deltaTime * (moveSpeed / Game.GetComponent<MyGameManager>().gridSize) * factor;
					
										yield return null;
								}
								// Clearing happens before the slide, so the target's flags are
								// reset while the unit is still on its own cell.
								CheckThisPos((int)listMove[numMoving].x, (int)listMove[numMoving].y);
								while (t < 1f) {
										t += Time.deltaTime * (moveSpeed / Game.GetComponent<MyGameManager>().gridSize) * factor;
										transform.position = OnMap(Vector2.Lerp(new Vector3(OldCurrentX, OldCurrentY), new Vector3(listMove[numMoving].x, listMove[numMoving].y), t));
										yield return null;
								}
						} else {
								// Different row: run to a point half a cell beside the target,
								// attack, clear it, then step in.
								animObject.GetComponent<Animator>().SetTrigger("run");						
								// Example: from (2,3) to (2,4) while facing +x, rX is 0.5 and rY
								// is 1. The first leg ends at (1.5,4) and the second goes from
								// (1.5,4) to (2,4).
								float rX = 0.5f;
								float rY = 0f;
								if (numRotate == 0) {
										rX = 0.5f;
								} else {
										rX = -0.5f;
								}
								if (tY > OldCurrentY) {
										rY = 1;
								}
								if (tY < OldCurrentY) {
										rY = -1;
								}
								// The unit is drawn above other sprites while it moves beside the
								// target, then restored to 1000 afterwards.
								Renderer[] renderers = GetComponentsInChildren<Renderer>();
								foreach (Renderer r in renderers) {
										r.sortingOrder = 10000;
								}
								while (t < 1f) {
										t += Time.deltaTime * (moveSpeed / Game.GetComponent<MyGameManager>().gridSize) * factor;
										transform.position = OnMap(Vector2.Lerp(new Vector3(OldCurrentX, OldCurrentY), new Vector3(listMove[numMoving].x - rX, listMove[numMoving].y), t));
										yield return null;
								}
						
								animObject.GetComponent<Animator>().SetTrigger("attack");						
								float t2 = 0f;
								while (t2 < 1f) {
										t2 += Time.deltaTime * (moveSpeed / Game.GetComponent<MyGameManager>().gridSize) * factor;
					
										yield return null;
								}

								CheckThisPos((int)listMove[numMoving].x, (int)listMove[numMoving].y);
								// This reset is needed because the first leg left t at 1 or more,
								// and without it the loop would be skipped.
								t = 0f;
								while (t < 1f) {
										t += Time.deltaTime * (moveSpeed / Game.GetComponent<MyGameManager>().gridSize) * factor;
										// This start point matches where the first leg ended when
										// the step is exactly one row; this branch never has
										// matching rows, so rY is never 0 here.
										transform.position = OnMap(Vector2.Lerp(new Vector3(OldCurrentX - rX, OldCurrentY + rY), new Vector3(listMove[numMoving].x, listMove[numMoving].y), t));
										yield return null;
								}
								foreach (Renderer r in renderers) {
										r.sortingOrder = 1000;
								}
						}
				} else {
						// Empty target: a single plain run across.
						animObject.GetComponent<Animator>().SetTrigger("run"); 
						
						while (t < 1f) {
								t += Time.deltaTime * (moveSpeed / Game.GetComponent<MyGameManager>().gridSize) * factor;
								transform.position = OnMap(Vector2.Lerp(new Vector3(OldCurrentX, OldCurrentY), new Vector3(listMove[numMoving].x, listMove[numMoving].y), t));
								yield return null;
						}
				}
				// The unit now occupies the target in both wall layers, and its position fields
				// move there.
				Game.GetComponent<MyGameManager>().addWall((int)listMove[numMoving].x, (int)listMove[numMoving].y);
				Game.GetComponent<MyGameManager>().addWallE2((int)listMove[numMoving].x, (int)listMove[numMoving].y);
				OldCurrentX = (int)listMove[numMoving].x;
				OldCurrentY = (int)listMove[numMoving].y;
				CurrentX = OldCurrentX;
				CurrentY = OldCurrentY;
				// Advance the step. At maxMove the sequence ends; otherwise the next cell is
				// tested with the same rules as CheckMoveAgain.
				numMoving++;
				if (numMoving == maxMove) {
						listMove.Clear();
						SupportMoveComplete = true;
						numMoving = 0;
						animObject.GetComponent<Animator>().SetTrigger("stay");
				} else {
						int nextX = (int)listMove[numMoving].x;
						int nextY = (int)listMove[numMoving].y;
						if (nextX < Game.GetComponent<MyGameManager>().gridWidth && nextX >= 0 && nextY >= 0 && nextY < Game.GetComponent<MyGameManager>().gridHeight) {
								bool check = false;
					
								if (nextY == Player.GetComponent<PlayerController>().CurrentY && nextX == Player.GetComponent<PlayerController>().CurrentX) {
										check = true;
								}
								if (!check) {
										if (!Game.GetComponent<MyGameManager>().grid[nextX, nextY].IsWall || Game.GetComponent<MyGameManager>().grid[nextX, nextY].IsEnemy) {
												if (!Game.GetComponent<MyGameManager>().grid[nextX, nextY].IsE1 && !Game.GetComponent<MyGameManager>().grid[nextX, nextY].IsBlock2) {
														// Each step runs in a fresh coroutine, and this one
														// ends right after starting it.
														StartCoroutine(move());
												} else {                                
														// Blocked: every entry shifts so the blocked one
														// lands on the current cell, and later steps keep
														// their offsets from here. numMoving is not
														// advanced, so CheckMoveAgain re-examines the
														// shifted entry, which is now the current cell.
														float dx = (float)nextX - CurrentX;
														float dy = (float)nextY - CurrentY;
														for (int i = 0; i < listMove.Count; i++) {
																listMove[i] = new Vector3(listMove[i].x - dx, listMove[i].y - dy, 0);
														}
														if (numMoving != maxMove) {
																CheckMoveAgain();
														} else {
																listMove.Clear();
																SupportMoveComplete = true;
																numMoving = 0;
																animObject.GetComponent<Animator>().SetTrigger("stay");
														}

												}
										} else {
												if (numMoving != maxMove) {
														float dx = (float)nextX - CurrentX;
														float dy = (float)nextY - CurrentY;
														for (int i = 0; i < listMove.Count; i++) {
																listMove[i] = new Vector3(listMove[i].x - dx, listMove[i].y - dy, 0);
														}
														CheckMoveAgain();

												} else {
														listMove.Clear();
														SupportMoveComplete = true;
														numMoving = 0;
														animObject.GetComponent<Animator>().SetTrigger("stay");
												}
										}
								} else {
										if (numMoving != maxMove) {
												float dx = (float)nextX - CurrentX;
												float dy = (float)nextY - CurrentY;
												for (int i = 0; i < listMove.Count; i++) {
														listMove[i] = new Vector3(listMove[i].x - dx, listMove[i].y - dy, 0);
												}
												CheckMoveAgain();

										} else {
												listMove.Clear();
												SupportMoveComplete = true;
												numMoving = 0;
												animObject.GetComponent<Animator>().SetTrigger("stay");
										}
								}
						} else {
								if (numMoving != maxMove) {
										float dx = (float)nextX - CurrentX;
										float dy = (float)nextY - CurrentY;
										for (int i = 0; i < listMove.Count; i++) {
												listMove[i] = new Vector3(listMove[i].x - dx, listMove[i].y - dy, 0);
										}
										CheckMoveAgain();

								} else {
										listMove.Clear();
										SupportMoveComplete = true;
										numMoving = 0;
										animObject.GetComponent<Animator>().SetTrigger("stay");
								}
						}
				}
				yield return 0;
		}
		
		/// <summary>
		/// A cell's place on the current map, as LoadMap places every tile object.
		/// </summary>
		Vector3 OnMap(Vector3 cell)
		{
				// Example: with spacex 1, space 2 and m_TiLe 0.5, cell (3,4) maps to (2,3,0).
				MyGameManager game = Game.GetComponent<MyGameManager>();
				return new Vector3((cell.x + game.spacex) * game.m_TiLe, (cell.y + game.space) * game.m_TiLe, 0);
		}

		/// <summary>
		/// Clears what the cell at (x, y) holds. It tests the enemy, tower, C1 and C0 flags in that
		/// order, each on its own, so a cell with several flags has each one handled. Objects are
		/// matched by their stored grid coordinates: if several match, the last one in the list
		/// wins, and if none match that flag does nothing.
		/// </summary>
		void CheckThisPos(int x, int y)
		{
		
				if (Game.GetComponent<MyGameManager>().grid[x, y].IsEnemy) {
						Debug.Log("Thịt Enemy");
						GameObject Enemy = null;
						foreach (GameObject g in Game.GetComponent<MyGameManager>().listEnemy) {
								if (g.GetComponent<EnemyAStar>().currentGridPosition.x == x && g.GetComponent<EnemyAStar>().currentGridPosition.y == y) {
										Enemy = g;
								}
						}
						if (Enemy != null) {
								// Enemies of type 131 and 14 are left as they are: no effect,
								// still listed and still on the grid.
								if (Enemy.GetComponent<EnemyAStar>().enemyType != 131 && Enemy.GetComponent<EnemyAStar>().enemyType != 14) {
										Instantiate(effectPrefab, new Vector3(Enemy.transform.position.x, Enemy.transform.position.y + 0.75f, 0f), Quaternion.identity);
										// A type 22 enemy also triggers PlayerBoom, but only when
										// its cell equals this unit's CurrentX and CurrentY.
										if (Enemy.GetComponent<EnemyAStar>().enemyType == 22) {
												Debug.Log("Enemy 22 no");
												if (Enemy.GetComponent<EnemyAStar>().currentGridPosition.x == CurrentX && Enemy.GetComponent<EnemyAStar>().currentGridPosition.y == CurrentY) {
														Player.GetComponent<PlayerController>().PlayerBoom();
												}
										}
										// The enemy is unlisted and removed from both grid layers
										// before EnemyDead is called.
										Game.GetComponent<MyGameManager>().listEnemy.Remove(Enemy);
										Game.GetComponent<MyGameManager>().removeWall(x, y);
										Game.GetComponent<MyGameManager>().removeWallEnemy(x, y);
										Enemy.GetComponent<EnemyAStar>().EnemyDead();
								}
						}
				}
				// Towers are destroyed outright and their flag is cleared.
				if (Game.GetComponent<MyGameManager>().grid[x, y].ISW2Tower) {
						Debug.Log("Thịt W2 Tower");
						GameObject tower = null;
						foreach (GameObject g in Game.GetComponent<MyGameManager>().listW2Tower) {
								if (g.GetComponent<TowerW2Controller>().CurrentX == x && g.GetComponent<TowerW2Controller>().CurrentY == y) {
										tower = g;
								}
						}
						if (tower != null) {
								Instantiate(effectPrefab, new Vector3(tower.transform.position.x, tower.transform.position.y + 0.75f, 0f), Quaternion.identity);
								Game.GetComponent<MyGameManager>().listW2Tower.Remove(tower);
								Destroy(tower);
								Game.GetComponent<MyGameManager>().removeWall(x, y);
								Game.GetComponent<MyGameManager>().grid[x, y].ISW2Tower = false;
						}
				}
				// C1 objects: an effect is always spawned, but only id 1 is removed, and any other
				// id stays in place.
				if (Game.GetComponent<MyGameManager>().grid[x, y].IsC1) {
						Debug.Log("Thịt Cot");
						GameObject cot = null;
						foreach (GameObject g in Game.GetComponent<MyGameManager>().listCot) {
								if (g.GetComponent<CXController>().CurrentX == x && g.GetComponent<CXController>().CurrentY == y) {
										cot = g;
								}
						}
						if (cot != null) {
								Instantiate(effectPrefab, new Vector3(cot.transform.position.x, cot.transform.position.y + 0.75f, 0f), Quaternion.identity);
								int type = cot.GetComponent<CXController>().id;
				
								switch (type) {
								case 1:
											Game.GetComponent<MyGameManager>().listCot.Remove(cot);
											Destroy(cot);
											Game.GetComponent<MyGameManager>().removeWall(x, y);
											Game.GetComponent<MyGameManager>().grid[x, y].IsC1 = false;
											// Needs an object named Enemy131 in the scene;
											// GameObject.Find returns null otherwise, and the next
											// line throws.
											GameObject enemy = GameObject.Find("Enemy131");
											int enX = enemy.GetComponent<EnemyAStar>().currentGridPosition.x;
											int enY = enemy.GetComponent<EnemyAStar>().currentGridPosition.y;
											Game.GetComponent<MyGameManager>().listEnemy.Remove(enemy);
											Destroy(enemy);
											Game.GetComponent<MyGameManager>().removeWall(enX, enY);
											Game.GetComponent<MyGameManager>().removeWallEnemy(enX, enY);
											// Reading the transform after Destroy still works
											// because Unity destroys objects at the end of the
											// frame.
											Instantiate(effectPrefab, new Vector3(enemy.transform.position.x, enemy.transform.position.y + 0.75f, 0f), Quaternion.identity);
										break;
								}
						}
				}
				// C0 objects: id 0 is removed and its flag cleared, while id 1 and any other id
				// keep their object after the effect.
				if (Game.GetComponent<MyGameManager>().grid[x, y].IsC0) {
						Debug.Log("Thịt Cot Boss");
						GameObject cotBoss = null;
						foreach (GameObject g in Game.GetComponent<MyGameManager>().listCotBoss) {
								if (g.GetComponent<CXController>().CurrentX == x && g.GetComponent<CXController>().CurrentY == y) {
										cotBoss = g;
								}
						}
						if (cotBoss != null) {
								Instantiate(effectPrefab,
				new Vector3(cotBoss.transform.position.x, cotBoss.transform.position.y + 0.75f, 0f),
				Quaternion.identity);
								int type = cotBoss.GetComponent<CXController>().id;
				
								switch (type) {
								case 0:
											Game.GetComponent<MyGameManager>().listCotBoss.Remove(cotBoss);
											Destroy(cotBoss);
											Game.GetComponent<MyGameManager>().removeWall(x, y);
											Game.GetComponent<MyGameManager>().grid[x, y].IsC0 = false;
										break;
								case 1:
										break;
								}
						}
				}
		}

		/// <summary>
		/// Starts a new sequence from relative steps. The list must not be empty, since
		/// CheckMoveAgain reads listMove[0].
		/// </summary>
		public void EarnListMove(List<Vector3> list)
		{
				SupportMoveComplete = false;
				listMove.Clear();
				foreach (Vector3 v in list) {
						// Steps accumulate: from (2,3), the steps (1,0), (1,0), (0,1) become the
						// cells (3,3), (4,3), (4,4).
						Vector3 newV = new Vector3(OldCurrentX + v.x, OldCurrentY + v.y, 0);
						OldCurrentX = (int)newV.x;
						OldCurrentY = (int)newV.y;
						listMove.Add(newV);
				}
		
				// Restores the slide start, which the loop above used as its cursor.
				OldCurrentX = CurrentX;
				OldCurrentY = CurrentY;
				maxMove = list.Count;
				numMoving = 0;
				CheckMoveAgain();
		}

		/// <summary>
		/// Tests listMove[numMoving] and starts move if the unit may enter that cell. Otherwise it
		/// shifts the path, advances and calls itself for the next step. This repeats until a step
		/// can be played or numMoving reaches maxMove and the sequence ends.
		/// </summary>
		void CheckMoveAgain()
		{
				int nextX = (int)listMove[numMoving].x;
				int nextY = (int)listMove[numMoving].y;
				// Targets outside the grid fall to the outer else.
				if (nextX < Game.GetComponent<MyGameManager>().gridWidth && nextX >= 0 && nextY >= 0 && nextY < Game.GetComponent<MyGameManager>().gridHeight) {
						bool check = false;
					
						// The player's cell is never entered.
						if (nextY == Player.GetComponent<PlayerController>().CurrentY && nextX == Player.GetComponent<PlayerController>().CurrentX) {
								check = true;
						}
						if (!check) {
								// A wall cell may still be entered when it holds an enemy.
								if (!Game.GetComponent<MyGameManager>().grid[nextX, nextY].IsWall || Game.GetComponent<MyGameManager>().grid[nextX, nextY].IsEnemy) {
										// E1 and Block2 cells block the step even when the wall
										// test passes.
										if (!Game.GetComponent<MyGameManager>().grid[nextX, nextY].IsE1 && !Game.GetComponent<MyGameManager>().grid[nextX, nextY].IsBlock2) {
												StartCoroutine(move());
										} else {                                
												// Example: at (2,3) with cells (3,3), (4,3), (4,4)
												// and step 0 blocked, dx is 1 and dy is 0. The path
												// becomes (2,3), (3,3), (3,4), and the next attempt
												// targets (3,3).
												float dx = (float)nextX - CurrentX;
												float dy = (float)nextY - CurrentY;
												for (int i = 0; i < listMove.Count; i++) {
														listMove[i] = new Vector3(listMove[i].x - dx, listMove[i].y - dy, 0);
												}
												if (numMoving != maxMove) {
													// The skipped step still counts toward maxMove.
													numMoving++;
													if(numMoving != maxMove)
														CheckMoveAgain();
													else {
														listMove.Clear();
														SupportMoveComplete = true;
														numMoving = 0;
														animObject.GetComponent<Animator>().SetTrigger("stay");
													}
												} else {
														listMove.Clear();
														SupportMoveComplete = true;
														numMoving = 0;
														animObject.GetComponent<Animator>().SetTrigger("stay");
												}

										}
								} else {
										// A wall without an enemy: skip the step the same way.
										if (numMoving != maxMove) {
												float dx = (float)nextX - CurrentX;
												float dy = (float)nextY - CurrentY;
												for (int i = 0; i < listMove.Count; i++) {
														listMove[i] = new Vector3(listMove[i].x - dx, listMove[i].y - dy, 0);
												}
					            numMoving++;
					            if(numMoving != maxMove)
													CheckMoveAgain();
					            else {
													listMove.Clear();
													SupportMoveComplete = true;
													numMoving = 0;
													animObject.GetComponent<Animator>().SetTrigger("stay");
					            }

										} else {
												listMove.Clear();
												SupportMoveComplete = true;
												numMoving = 0;
												animObject.GetComponent<Animator>().SetTrigger("stay");
										}
								}
						} else {
								// The player's cell: skip the step the same way.
								if (numMoving != maxMove) {
										float dx = (float)nextX - CurrentX;
										float dy = (float)nextY - CurrentY;
										for (int i = 0; i < listMove.Count; i++) {
												listMove[i] = new Vector3(listMove[i].x - dx, listMove[i].y - dy, 0);
										}
				        numMoving++;
				        if(numMoving != maxMove)
										CheckMoveAgain();
				        else {
										listMove.Clear();
										SupportMoveComplete = true;
										numMoving = 0;
										animObject.GetComponent<Animator>().SetTrigger("stay");
				        }

								} else {
										listMove.Clear();
										SupportMoveComplete = true;
										numMoving = 0;
										animObject.GetComponent<Animator>().SetTrigger("stay");
								}
						}
				} else {
						// Out of bounds: skip the step the same way.
						if (numMoving != maxMove) {
								float dx = (float)nextX - CurrentX;
								float dy = (float)nextY - CurrentY;
								for (int i = 0; i < listMove.Count; i++) {
										listMove[i] = new Vector3(listMove[i].x - dx, listMove[i].y - dy, 0);
								}
			            numMoving++;
			            if(numMoving != maxMove)
							CheckMoveAgain();
			            else {
							listMove.Clear();
							SupportMoveComplete = true;
							numMoving = 0;
							animObject.GetComponent<Animator>().SetTrigger("stay");
			            }

						} else {
								listMove.Clear();
								SupportMoveComplete = true;
								numMoving = 0;
								animObject.GetComponent<Animator>().SetTrigger("stay");
						}
				}
		}
}
