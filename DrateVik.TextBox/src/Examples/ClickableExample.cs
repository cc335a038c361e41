/*
 * Turns a TextBox into a click-through story in which each key of a static table maps to a
 * passage, and tags inside a passage name other keys. When the pointer is over the box and has
 * moved, Update raycasts it into the scene and asks the TextBox for the innermost meta tag at the
 * hit point. The cursor switches to the hover texture only when that tag is a key of the table.
 * OnPointerDown then swaps in that key's passage through SetText. The pointer handlers and Update
 * share hasPointer, hasActiveKey, activeKey and lastCursorPosition. Resetting lastCursorPosition
 * to zero makes the next Update test the pointer again even though the mouse has not moved.
 */
using UnityEngine;
using DrateVik.EventSystem;

namespace DrateVik.TextBox.Examples
{
	/// <summary>
	/// OnEnable fetches the TextBox with GetComponent, so this attribute ensures there is one to
	/// find.
	/// </summary>
	[RequireComponent(typeof(TextBox))]
	public class ClickableExample : MonoBehaviour,
		IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler
	{
		/// <summary>
		/// Static, so it is shared by every instance. Update treats a hovered tag as a link only
		/// when the string GetInnermostMetaTag returns equals one of these keys exactly, including
		/// the leading '#'. A tag whose name is not a key here never changes the cursor and cannot
		/// be clicked.
		/// </summary>
		static System.Collections.Generic.Dictionary<string, string> texts = 
			new System.Collections.Generic.Dictionary<string, string> {
			{"#begin", "It is a cloudy and <?><#moon>moonless</></> night. But I am not bothered by the <?><#darkness>darkness</></>, I can see well enough.\n\nHow often have I come to this place now? I lost count.\n\n<!><#graveyard>Enter the graveyard.</></>"},
			{"#moon", "I might have liked the moon once, but no more. Its bleak light reminds me of the coldness inside of me.\n\n<?><#begin>I don't want to think about this.</></>"},
			{"#darkness", "Darkness is comforting. I do not like to be seen. People always have questions, and I have run out of excuses.\n\n<?><#begin>I should get moving.</></>"},
			{"#graveyard", "I open the <?><#gate>large iron gate</></>. It loudly complains, but easily moves.\n\nThe graveyard lies ahead, a <?><#labyrinthine>labyrinthine</></> jumble of <?><#tombs>tombs</></>, <?><#hedges>hedges</></>, and <?><#graves>graves</></>.\n\nThere is only one grave that matters to me. If I focus, I can <!><#walk>walk straight to it</></>."},
			{"#gate", "Is the gate's purpose to keep people out, or in? It doesn't do a good job either way. Maybe it's just ornamental, like many other things in the <?><#graveyard>graveyard</></>."},
			{"#labyrinthine", "Why is this place so confusing? It makes no sense. But there are many people that visit it during the day, and I never heard of complaints. I can see their tracks, but I can never figure out which way they're going. Am I the only one that doesn't understand?\n\n<!><#lost>Now I am lost.</></>"},
			{"#lost", "I think my memory is more clouded every time I visit this place. I do recall losing my way many times, as I did now. But sometimes I go straight where I want to go. Maybe. I'm not sure.\n\nI wander the graveyard for I don't know how long. Is this night endless?\n\n<!><#walk>Finally, I see that which I seek.</></>"},
			{"#tombs", "Some of the dead have private tombs. Materialism taken with them to their graves, I guess. I can't help casting sideways glances to some of the larger ones. Am I jealous? Is this wrong?\n\nI shouldn't think about this. <!><#lost>Now I am lost.</></>"},
			{"#hedges", "The hedges annoy me. To me, they seem misplaced. The only obviously living things in this otherwise serene place of all that is dead. Or at least, what should be dead. I'm not sure whether I belong here or not. Regardless, I must visit.\n\nAlso, the hedges get in my way. Do they move to block my path? They are alive, after all. <!><#lost>Now I am lost.</></>"},
			{"#graves", "There are so many different graves! Some modest, some garish. Some draped with fresh gifts, some left in peace for who knows how long?\n\nI like the modest stone ones. For one person only, no crowding. Just a name, and two dates.\n\nI see a grave that has only one date. I stare at it for a long time, fighting back tears...\n\n<!><#lost>Now I am lost.</></>"},
			{"#walk", "Walking toward that one grave... the grave of graves...\n\nThe emotions still linger, raw as ever. I don't know if they will ever fade.\n\nI cannot help but speak. It must be said, again, even if just a whisper...\n\n<m>No parent should have to bury their own child.</>\n\n<!><#stand>I stand in front of the grave.</>"},
			{"#stand", "I put her on this world, and I put her in this grave. It is a sad tale, and it should have ended right there.\n\nBut it did not.\n\n<m>How are you doing?</>\n\nI try to sound casual when asking this question.\n\n<!><#answer>Wait for an answer.</></>"},
			{"#answer", "A chilling mist rises from the grave. It is soothing, in a way, until it solidifies into a shape that is painful for me to watch. Regret? Joy? Shame? Love? Hate? I cannot tell, I am a mess inside.\n\n<d>I am fine, mother.</>\n\nDoes she smile, or smirk? It is hard to tell with those fangs. I never smiled again after seeing them.\n\n<d>Have you brought me something?</>\n\n<!><#gift>Remember the gift.</></>"},
			{"#gift", "Did I bring something? Why is it so hard to think straight? What did I intend to bring this time? I look at what I hold in my hands.\n\n<?><#flowers>Flowers...</>\n<#stake>A wooden stake...</>\n<#blood>A vial with fresh blood...</>\n<#nothing>Nothing...</></>"},
			{"#flowers", "<m>Flowers... I brought you flowers?</>\n\nIt is a bundle of multicolored, bright flowers. Big ones. They stick out like a sore thumb in this bleak place.\n\n<d>Oh thanks mon! They're even better than the real ones you put on my grave today!</>\n\nReal ones? Wait, I did! I get it now. And it is time to end this.\n\n<!><#lucid>Become lucid.</></>"},
			{"#lucid", "I am dreaming. This was a nightmare, but I tamed the horse. My child has passed away, but she is not a monster. I am not a monster.\n\nI look at her. She is now how she really was. Or maybe the ideal image of how I remember her. That is fine.\n\n<d>Shall we go on a magical adventure?</>\n\n<m>Yes, let's have some fun, as long as this night lasts!</>\n\n<!><#begin>I no longer fear this dream.</></>"},
			{"#stake", "I brought a wooden stake this time. Put it through the heart, and it should grant permanent rest. At least, that's what all the stories say. At this point, I'm willing to try anything.\n\n<m>I brought this wooden stake...</>\n\nBut for whom did I bring it?\n\n<!><#stake-daughter>For my daughter...</>\n<#stake-myself>For myself...</></>"},
			{"#stake-daughter", "I collect myself. I must be firm now.\n\n<m>It is way past your bedtime.</>\n\n<d>But I cannot sleep!</>\n\n<m>This will put you to sleep.</>\n\nI put my hand on her shoulder and hold her tight.\n\n<d>I'm not sure that will work, mommy...</>\n\n<m>Maybe it does... I really hope it does!</>\n\nI thrust with all my strength, driving the stake through my daughter's heart. Overcome with nausea I nearly faint, but I snap out of it as I hit the gravestone. The monster has turned into mist, dissipating.\n\n<!><#begin>I fear this nightmare is not over...</></>"},
			{"#stake-myself", "<m>I can no longer do this. I want it to end.</>\n\n<d>But you must! I cannot leave this place, while you are not so bound!</>\n\n<m>That makes it worse! You only drink the blood...</>\n\n<d>You have no choice, for I command you!</>\n\nSuch irony, a parent the slave of its child. Both monsters of the night. I cannot defy her, but I know her well. She is, after all, my little daughter.\n\n<!><#give-stake>Give her the stake.</></>"},
			{"#give-stake", "<m>I know, but my heart pains me so much I cannot do the deed. That's why I brought this...</>\n\nI hand her the stake. She will unknowingly seal my fate.\n\n<m>Put this through my heart, and I will be free from the feelings that hold me back.</>\n\n<d>Okay!</>\n\nMy master, my daughter, snatches the stake from me and promptly rams it through my chest. I gasp as searing pain shoots through my entire body. Is this it? Am I freed from this curse? My body dissolves into fine mist... The last thing I see is her smiling face...\n\n<!><#begin>I am afraid this is not the end...</></>"},
			{"#blood", "<m>Here is the blood...</>\n\n<d>Yes! Thank you!</>\n\nShe grabs the vial and eagerly drinks the blood. It's like she becomes a bit more colorful when she does so. Why do I find this so fascinating to watch?\n\n<d>Did you get enough for yourself too? I can't have you being weak!</>\n\n<m>Yes, I did. Don't worry.</>\n\nI rub my finger across my fangs. Sure enough, there's still some blood on them. I show it to her.\n\n<d>Good good! You're the best mom!</>\n\nYes, I guess I am. I keep my daughter well-fed. That's what a parent is supposed to do, right? Doesn't matter whether we're alive, or dead.\n\n<!><#begin>I will visit again, soon.</></>"},
			{"#nothing", "<m>I just came here to visit. It must be so lonely here!</>\n\nI try to pretend to be happy. Then I bow down and give her a hug. She just stands there and accepts the embrace. She is very cold.\n\n<d>I'm hungry. Mom. You know what I need, right?</>\n\nI hold her tighter, ignoring the cold, and close my eyes.\n\n<m>Mommy cannot get that for you...</>\n\n<d>Mom!</>\n\n<m>I'm sorry. So sorry...</>\n\n<!><#run>Run away...</>\n<#cry>Cry...</>"},
			{"#run", "I want to hug my child, she is freezing! But she does not shiver... It is I who shivers. The embrace is killing me, it is so hard to let go, but I must...\n\nI jump up and breathe. How long did I hold my breath?\n\n<d>Mom?</>\n\nI turn around and run...\n\n<d>Mom!? Come back!</>\n\nTears roll down my cheeks, the pain is immense. But I keep running...\n\n<d>You must come back!</>\n\n<m>I will!</>\n\nI cannot help but shout.\n\n<m>I will! Just not today!</>\n\n<!><#begin>I must return, soon...</>"},
			{"#cry", "I cannot hold back the tears. It hurts when they come out, but it is even more painful to keep them inside. I pour them out as I cling to my cold daughter.\n\n<d>Mom, are you all right?</>\n\n<m>No, mommy is not all right. Not at all!</>\n\nI feel so aweful that I laugh. Like everything is one big joke. But it is not. I really don't make sense any more.\n\n<d>Can I help?</>\n\nShe asks this with her oh so sweet voice. I really want to believe her.\n\n<m>That would be nice...</>\n\nFinally, she returns my embrace. As we hug, I really believe that everything will be all right.\n\nSuddenly, heat fills my body. Have I been bitten? Did she bite me? I don't know... It doesn't matter... I am here... with my daughter...\n\n<!><#begin>Forever...</></>"}
		};
		
		/// <summary>
		/// Optional; when assigned, every passage change resets its ViewportOffsetFactor to zero.
		/// </summary>
		public Clipping.ClipBox clipBox;

		/// <summary>
		/// Both textures are applied with a zero hotspot, which is the top-left corner of the image
		/// in Unity.
		/// </summary>
		public Texture2D cursorNormal, cursorHover;

		TextBox textBox;

		/// <summary>
		/// The last tag found under the pointer; it is only used as a link while hasActiveKey is
		/// true, and it can hold a non-key value otherwise.
		/// </summary>
		string activeKey;

		/// <summary>
		/// hasPointer gates all work in Update; hasActiveKey remembers the hover state so the
		/// cursor texture is set only on transitions, not every frame.
		/// </summary>
		bool hasPointer, hasActiveKey;

		/// <summary>
		/// Update skips the raycast while the mouse sits still; writing zero here forces a fresh
		/// test on the next moved-or-not frame, unless the mouse happens to be exactly at the
		/// origin.
		/// </summary>
		Vector3 lastCursorPosition;

		void OnEnable ()
		{
			Application.targetFrameRate = 30;
			textBox = GetComponent<TextBox>();
			// The story always starts from the "#begin" passage each time the component is
			// enabled.
			SetText(texts["#begin"]);
			Cursor.SetCursor(cursorNormal, Vector2.zero, CursorMode.Auto);
		}

		public void OnPointerEnter (PointerEventData eventData)
		{
			hasPointer = true;
		}

		public void OnPointerExit (PointerEventData eventData)
		{
			hasPointer = false;
			// Leaving over a link drops the hover state and its cursor.
			hasActiveKey = false;
			Cursor.SetCursor(cursorNormal, Vector2.zero, CursorMode.Auto);
			// Update does nothing while hasPointer is false, but on re-entry the zero value
			// differs from the real mouse position, so the first frame back always raycasts.
			lastCursorPosition = Vector2.zero;
		}

		public void OnPointerDown (PointerEventData eventData)
		{
			if (hasActiveKey) {
				// Indexing cannot miss here, because hasActiveKey is only set in Update after
				// texts.ContainsKey(activeKey) succeeded.
				SetText(texts[activeKey]);
				// The new passage puts different text under a pointer that has not moved, so the
				// position is cleared to make the next Update look up the tag again.
				lastCursorPosition = Vector2.zero;
			}
		}

		/// <summary>
		/// Sets and immediately renders the passage, so the box's layout and tags reflect the new
		/// text before the next raycast uses GetInnermostMetaTag.
		/// </summary>
		void SetText (string text)
		{
			textBox.SetText(text);
			textBox.RenderText();
			if (clipBox != null) {
				clipBox.ViewportOffsetFactor = Vector2.zero;
			}
		}

		void Update ()
		{
			if (!hasPointer || Input.mousePosition == lastCursorPosition) {
				return;
			}

			lastCursorPosition = Input.mousePosition;

			bool isOn = false;
			RaycastHit hit;
			// The hit point is a world-space position on a collider seen by Camera.main; if
			// nothing is hit, activeKey keeps its old value but isOn stays false.
			if (Physics.Raycast(Camera.main.ScreenPointToRay(lastCursorPosition), out hit)) {
				activeKey = textBox.GetInnermostMetaTag(hit.point);
				// An empty string means no tag at the hit point. For example, hovering the word
				// tagged "#moon" in the opening passage yields "#moon", which is a key, so isOn
				// becomes true.
				isOn = activeKey.Length > 0 && texts.ContainsKey(activeKey);
			}

			// Only the transitions change the cursor. Moving straight from one link to another
			// keeps hasActiveKey true while activeKey changes, so a click follows the link now
			// under the pointer.
			if (isOn && !hasActiveKey) {
				hasActiveKey = true;
				Cursor.SetCursor(cursorHover, Vector2.zero, CursorMode.Auto);
			}
			else if (!isOn && hasActiveKey) {
				hasActiveKey = false;
				Cursor.SetCursor(cursorNormal, Vector2.zero, CursorMode.Auto);
			}
		}
	}
}
