/*
 * Stores the game's Korean and English text pairs in one lazily created singleton component and
 * hands out the right one by number. The Instance getter reuses the cached component, or finds or
 * creates one, and then runs Init. Init fills a list by calling Insert once per pair, and the
 * order of those calls is the only key: the Nth Insert call answers GetString(N). GetString
 * chooses the Korean or English half from Application.systemLanguage on each call. OnDestroy
 * clears the static reference, so the next access finds or builds a component and rebuilds the
 * whole list.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Being a MonoBehaviour lets it sit on a GameObject. Start and Update are empty, so all of its
/// work goes through Instance, Init and GetString.
/// </summary>
public class Language : MonoBehaviour 
{
    /// <summary>
    /// Shared static reference. It is null until Instance is first read and becomes null again
    /// after OnDestroy. Only the getter and OnDestroy write it.
    /// </summary>
    private static Language instance = null;
    //생성후 인식은 instance로 인식 하지만 data내용은  textcontainer 에 담겨있음
    public static Language Instance
    {
        // Resolution order is cached component, then a search of the loaded scenes, then a newly
        // created object. Init runs only while the field is being filled, so repeated reads reuse
        // the list that is already built.
        get
        {
            //싱글톤 생성
            if (instance == null)
            {
                // FindObjectOfType returns a single active Language from the loaded scenes. If
                // several exist, only the one returned here is cached and initialised.
                instance = FindObjectOfType(typeof(Language)) as Language;
                if (instance != null)
                {
                    // A Language placed in a scene gets its list only here, because Init is not
                    // called from Awake or Start. GetString depends on Init having run first,
                    // since it indexes that list.
                    instance.Init();
                }
            }
            // This is reached only when the search found nothing, so a fresh object is built
            // instead.
            if (instance == null)
            {
                // The new GameObject is named Language. Nothing in this class keeps it across
                // scene loads; when it is destroyed, OnDestroy resets the field.
                GameObject gameObject = new GameObject("Language");
                // AddComponent attaches a new Language to the object. The as cast gives null only
                // if the result is not a Language, and the check below guards Init against that.
                instance = gameObject.AddComponent(typeof(Language)) as Language;
                if (instance != null)
                {
                    // Builds the list on the newly added component before the reference is handed
                    // back.
                    instance.Init();
                }
            }
            // This is null only if both branches failed, and callers receive that null as is.
            return instance;
        }
    }

    /// <summary>
    /// Sets the static field to null unconditionally, even when the destroyed component is not the
    /// cached one. The next Instance read then searches or creates again and reruns Init,
    /// rebuilding all 359 entries.
    /// </summary>
    void OnDestroy()
    {
        instance = null;
    }

    //string container 리스트
    List<stringValue> listTextcontainer;

    //string 호출 함수
    public string GetString(int address)
    {
        // Addresses are 1-based, so GetString(1) reads index 0. With the 359 entries built by
        // Init, valid addresses run from 1 to 359; 0 becomes -1 and 360 becomes 359, and either
        // one makes the List indexer throw ArgumentOutOfRangeException. The device language is
        // read on every call: SystemLanguage.Korean selects KorValue, and every other value,
        // Unknown included, selects EngValue. Only the local copy of the parameter is decremented,
        // so the caller's variable keeps its value.
        address--;
        //초기화
        string text = string.Empty;
        //설정된 나라 언어가 한국어 일시(Unity)
        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            //textcontainer에서 해당번째의 korvalue값을 text에 대입
            text = listTextcontainer[address].KorValue;
        }
        else//외에는 모두 영어로 설정
        {
            //textcontainer에서 해당번째의 EngValue값을 text에 대입
            text = listTextcontainer[address].EngValue;
        }
        //텍스트 넘기기
        return text;
    }

    //글그램 생성
    private void Init()
    {
        //초기화
        listTextcontainer = new List<stringValue>();
        //제거
        listTextcontainer.Clear();
        // Entry 1. The position of each Insert call in this method is its address. Inserting a
        // pair anywhere but the end, or removing one, shifts every later address passed to
        // GetString. Example: GetString(1) yields 출석 체크! on a Korean device and Check Attendance!
        // everywhere else.
        Insert("출석 체크!", "Check Attendance!");
        Insert("캐릭터를 선택하세요!", "Select Your Character!");
        // Entry 3. The + joins the literals into one string at compile time, and \n stays in the
        // returned text as a line break.
        Insert("일일 달성 과제는 매일 새롭게 받으실 수 있습니다.\n" +
            "보통 달성 과제는 한 번만 달성할 수 있습니다.", "You can get daily mission everyday.\n" +
            "You can achieve general mission once."); 
        Insert("일일 과제", "Day Mission"); 
        Insert("보통 과제", "General Mission"); 
        Insert("업적을 달성하면 보상을 얻습니다.\n" +
            "매일 새롭게 보상을 받으실 수 있습니다.", "Get reward if you complete mission.\n" +
                "Get new reward everyday!"); 
        Insert("업적을 달성하면 보상을 얻습니다.", "Get reward if you complete mission."); 
        // Entries 8 to 14 are the seven island names. Entries 15 to 21 repeat the same islands, in
        // the same order, with a clear text. So island k, counting from 1, has its name at entry
        // 7+k and its clear text at entry 14+k; for example, 야생의 섬 is entry 8 and its clear text
        // is entry 15.
        Insert("야생의 섬", "Island of Wildness"); 
        Insert("낙엽의 섬", "Island of Maple"); 
        Insert("눈보라 섬", "Island of Snow"); 
        Insert("매마른 섬", "Island of Barren"); 
        Insert("음산한 섬", "Island of Boneyard"); 
        Insert("뜨거운 섬", "Island of Volcano"); 
        Insert("저주받은 섬", "Island of Curse"); 
        Insert("야생의 섬 클리어", "Island of Wildness Complete"); 
        Insert("낙엽의 섬 클리어", "Island of Maple Complete"); 
        Insert("눈보라 섬 클리어", "Island of Snow Complete"); 
        Insert("매마른 섬 클리어", "Island of Barren Complete"); 
        Insert("음산한 섬 클리어", "Island of Boneyard Complete"); 
        Insert("뜨거운 섬 클리어", "Island of Volcano Complete"); 
        Insert("저주받은 섬 클리어", "Island of Curse Complete"); 
        // Entries 22 to 28 step the offered stage reward from 100 to 700 gold, and entries 29 to
        // 35 repeat the same seven amounts as completion texts. The amounts are literal parts of
        // the stored text, since GetString fills nothing in.
        Insert("스테이지를 클리어 하면 보상으로 " + "100" + "골드를 받을수 있습니다.", "Get " + "100" + " Gold once you complete this stage."); 
        Insert("스테이지를 클리어 하면 보상으로 " + "200" + "골드를 받을수 있습니다.", "Get " + "200" + " Gold once you complete this stage."); 
        Insert("스테이지를 클리어 하면 보상으로 " + "300" + "골드를 받을수 있습니다.", "Get " + "300" + " Gold once you complete this stage."); 
        Insert("스테이지를 클리어 하면 보상으로 " + "400" + "골드를 받을수 있습니다.", "Get " + "400" + " Gold once you complete this stage."); 
        Insert("스테이지를 클리어 하면 보상으로 " + "500" + "골드를 받을수 있습니다.", "Get " + "500" + " Gold once you complete this stage."); 
        Insert("스테이지를 클리어 하면 보상으로 " + "600" + "골드를 받을수 있습니다.", "Get " + "600" + " Gold once you complete this stage."); 
        Insert("스테이지를 클리어 하면 보상으로 " + "700" + "골드를 받을수 있습니다.", "Get " + "700" + " Gold once you complete this stage."); 
        Insert("스테이지를 클리어 하셨습니다.\n" + "100" + "골드를 받았습니다.", "Stage completed. " + "100" + " gold rewarded."); 
        Insert("스테이지를 클리어 하셨습니다.\n" + "200" + "골드를 받았습니다.", "Stage completed. " + "200" + " gold rewarded."); 
        Insert("스테이지를 클리어 하셨습니다.\n" + "300" + "골드를 받았습니다.", "Stage completed. " + "300" + " gold rewarded."); 
        Insert("스테이지를 클리어 하셨습니다.\n" + "400" + "골드를 받았습니다.", "Stage completed. " + "400" + " gold rewarded."); 
        Insert("스테이지를 클리어 하셨습니다.\n" + "500" + "골드를 받았습니다.", "Stage completed. " + "500" + " gold rewarded."); 
        Insert("스테이지를 클리어 하셨습니다.\n" + "600" + "골드를 받았습니다.", "Stage completed. " + "600" + " gold rewarded."); 
        Insert("스테이지를 클리어 하셨습니다.\n" + "700" + "골드를 받았습니다.", "Stage completed. " + "700" + " gold rewarded.");
        // Entries 36 to 42 offer 1000, 1000, 2000, 2000, 3000, 3000 and 3000 gold. Equal texts are
        // still separate entries, so each keeps its own address, and merging any two would shift
        // every later address.
        Insert("스테이지를 클리어 하면 보상으로 " + "1000" + "골드를 받을수 있습니다.", "Get " + "1000" + " Gold once you complete this stage.");
        Insert("스테이지를 클리어 하면 보상으로 " + "1000" + "골드를 받을수 있습니다.", "Get " + "1000" + " Gold once you complete this stage.");
        Insert("스테이지를 클리어 하면 보상으로 " + "2000" + "골드를 받을수 있습니다.", "Get " + "2000" + " Gold once you complete this stage.");
        Insert("스테이지를 클리어 하면 보상으로 " + "2000" + "골드를 받을수 있습니다.", "Get " + "2000" + " Gold once you complete this stage.");
        Insert("스테이지를 클리어 하면 보상으로 " + "3000" + "골드를 받을수 있습니다.", "Get " + "3000" + " Gold once you complete this stage.");
        Insert("스테이지를 클리어 하면 보상으로 " + "3000" + "골드를 받을수 있습니다.", "Get " + "3000" + " Gold once you complete this stage.");
        Insert("스테이지를 클리어 하면 보상으로 " + "3000" + "골드를 받을수 있습니다.", "Get " + "3000" + " Gold once you complete this stage.");
        // Entries 43 to 49 mirror entries 36 to 42 amount for amount, using the completion
        // wording.
        Insert("스테이지를 클리어 하셨습니다.\n" + "1000" + "골드를 받았습니다.", "Stage completed. " + "1000" + " gold rewarded.");
        Insert("스테이지를 클리어 하셨습니다.\n" + "1000" + "골드를 받았습니다.", "Stage completed. " + "1000" + " gold rewarded.");
        Insert("스테이지를 클리어 하셨습니다.\n" + "2000" + "골드를 받았습니다.", "Stage completed. " + "2000" + " gold rewarded.");
        Insert("스테이지를 클리어 하셨습니다.\n" + "2000" + "골드를 받았습니다.", "Stage completed. " + "2000" + " gold rewarded.");
        Insert("스테이지를 클리어 하셨습니다.\n" + "3000" + "골드를 받았습니다.", "Stage completed. " + "3000" + " gold rewarded.");
        Insert("스테이지를 클리어 하셨습니다.\n" + "3000" + "골드를 받았습니다.", "Stage completed. " + "3000" + " gold rewarded.");
        Insert("스테이지를 클리어 하셨습니다.\n" + "3000" + "골드를 받았습니다.", "Stage completed. " + "3000" + " gold rewarded.");
        // From entry 50 to entry 73 the mission texts come in eight groups of three: a title, an
        // offer and a reward message. For example, entries 53, 54 and 55 belong to level 5.
        Insert("모든 캐릭터 수집", "Collect All Character");
        Insert("모든 캐릭터를 수집하면 보상으로 " + "1000" + "골드를 받을수 있습니다.", "Get " + "1000" + " gold once you collect all character.");
        Insert("모든 캐릭터를 수집하였습니다.\n" + "보상으로 " + "1000" + "골드를 받았습니다.", "All character collected. " + "1000" + " gold rewarded.");
        Insert("레벨 5 달성", "Accomplished level 5");
        Insert("레벨 5를 달성하면 보상으로 " + "500" + "골드를 받을 수 있습니다.", "Get " + "500" + " gold once you accomplish level 5.");
        Insert("레벨 5를 달성하였습니다\n" + "보상으로 " + "500" + "골드를 받았습니다", "Accomplished level 5. " + "500" + " gold rewarded.");
        Insert("레벨 10 달성", "Accomplishee level10");
        Insert("레벨 10을 달성하면 보상으로 " + "1000" + "골드를 받을 수 있습니다.", "Get " + "1000" + " gold once you accomplish level 10.");
        Insert("레벨 10을 달성하였습니다.\n" + "보상으로 " + "1000" + "골드를 받았습니다.", "Accomplished level 10. " + "1000" + " gold rewarded.");
        Insert("레벨 15 달성", "Accomplished level15");
        Insert("레벨 15를 달성하면 보상으로 " + "1500" + "골드를 받을 수 있습니다.", "Get " + "1500" + " gold once you accomplish level 15.");
        Insert("레벨 15를 달성하였습니다.\n" + "보상으로 " + "1500" + "골드를 받았습니다.", "Accomplished level 15. " + "1500" + " gold rewarded.");
        Insert("펫 5마리 수집", "Collect 5 pets");
        Insert("펫 5마리를 구입하면 보상으로 " + "500" + "골드를 받을 수 있습니다.", "Get " + "500" + " gold if you buy 5 pets.");
        Insert("펫 5마리를 구입하였습니다.\n" + "보상으로 " + "500" + "골드를 받았습니다.", "You've bought 5 pets. " + "500" + " gold rewarded.");
        Insert("펫 10마리 수집", "Collect 10 pets");
        Insert("펫 10마리를 구입하면 보상으로 " + "1000" + "골드를 받을 수 있습니다.", "Get " + "1000" + " gold if you buy 10 pets.");
        Insert("펫 10마리를 구입하였습니다.\n" + "보상으로 " + "1000" + "골드를 받았습니다.", "You've bought 10 pets. " + "1000" + " gold rewarded.");
        Insert("펫 15마리 수집", "Collect 15 pets");
        Insert("펫 15마리를 구입하면 보상으로 " + "1500" + "골드를 받을 수 있습니다.", "Get " + "1500" + " gold if you buy 15 pets.");
        Insert("펫 15마리를 구입하였습니다.\n" + "보상으로 " + "1500" + "골드를 받았습니다.", "You've bought 15 pets. " + "1500" + " gold rewarded.");
        Insert("펫 마스터", "Pet Master");
        Insert("모든 펫을 구입하면 보상으로 " + "10000" + "골드를 받을 수 있습니다.", "Get " + "10000" + " gold if you buy every pet.");
        Insert("모든 펫을 구입하였습니다.\n" + "보상으로 " + "10000" + "골드를 받았습니다.", "You've bought every pet. " + "10000" + " gold rewarded.");


        //캐릭터 캐릭터
        //pyegon
        Insert("언데드 퇴치 전문!", "Undead Hunter!");
        //medi
        Insert("팔라딘!", "Paladin!");
        // Entry 76. Entry 74 has no description after it. From entry 75 on, each character name is
        // followed directly by its description, so within this block a name at address n has its
        // text at n+1, ending with entries 83 and 84.
        Insert("신앙심이 깊은 기사\n" + "악마와 언데드들에게 효과적인 빛의 무기를 소유\n" + "철갑옷을 입어 많은 HP를 보유, 하지만 느리다.", "Religious Knight\n" + "has effective weapon for devil and undead.\n" + "Strong HP but slow.");
        //pierro
        Insert("삐에로!", "Pierrot!");
        Insert("불꽃을 다루는 삐에로 건조할수록 폭발이 잘일어난다\n" + "파괴력과 스피드가 일품!\n" + "하지만 비가오면 불이 잘 안붙는다.", "Pierrot can handle fire. Spark is more effective on barren land.\n" + "Good at destructive and speed\n" + "but weak at rain.");
        //barbarian
        Insert("바바리안!", "Barbarian!");
        Insert("많은 저주를 받아 자신의 파워로 전환\n" + "저주받은곳이나 공동묘지에서 큰힘을 발휘한다!\n" + "감정 기복이 있는편.", "He becomes strong if he get cursed.\n" + "powerful at cursed land and boneyard.\n" + "bad temper.");
        //viking
        Insert("바이킹!", "Viking!");
        Insert("북유럽풍의 차가운 전사!\n" + "무기를 잘다루며 추우면 능력이 좋아진다.\n" + "따듯하면 반대로 능력이 저하된다.", "Warrior comes from northen Europe.\n" + "Good at weapon and cold weather.\n" + "weak at hot weather.");
        //alien
        Insert("외계인!", "Alien!");
        Insert("외계에서온 힙합 매니아!\n" + "비오는곳에서 번개를 잘 발생시킨다.\n" + "에너지실드를 얻었을때 더 강력한 실드를 사용한다", "hiphop mania from space.\n" + "Lightning works well while it's raining.\n" + "Shield is more stronger when alien gets it.");
        //보무 설명
        Insert("야생의 섬은 동물들이 많이 나옵니다.\n" + "초보에게 어울리는 난이도입니다.", "There are many animals at island of wildness.\n" + "This is begginer level.");
        // Entries 85 to 91 describe the seven islands in the same order as entries 8 to 14, so
        // island k's description is entry 84+k. The text at entry 92 follows them.
        Insert("낙엽의 섬은 동물들이 많이 나옵니다.\n" + "초보에게 어울리는 난이도입니다.", "There are many animals at Island of Maple.\n" + "This is begginer level.");
        Insert("눈보라 섬은 동물들이 많이 나옵니다.\n" + "중급유저에게 어울리는 난이도입니다.", "There are many animals at island of snow.\n" + "This is middle level.");
        Insert("매마른 섬은 동물들이 많이 나옵니다.\n" + "중급유저에게 어울리는 난이도입니다.", "There are many animals at island of barren.\n" + "This is middle level.");
        Insert("음산한 섬은 언데드들이 많이 나옵니다.\n" + "중급유저에게 어울리는 난이도입니다.", "There are many undeads at island of boneyard.\n" + "This is middle level.");
        Insert("뜨거운 섬은 동물들이 많이 나옵니다.\n" + "고급유저에게 어울리는 난이도입니다.", "There are many animals at island of volcano.\n" + "This is high level.");
        Insert("저주받은 섬은 동물들이 많이 나옵니다.\n" + "고급유저에게 어울리는 난이도입니다.", "There are many animals at island of curse.\n" + "This is high level.");
        Insert("무한도전은 모든 몬스터가 총출동 합니다.\n" + "자신의 한계를 확인해보세요!", "infinite challenge is about all monster.\n" + "Check your limitation.");
        Insert("미션내용", "Missions");
        // Entries 94 to 117 are 24 pet names, and entries 118 to 141 hold 24 pet descriptions. The
        // first and last descriptions belong to the first and last names, so the gap between a
        // name and its text here is 24.
        Insert("기본 고양이", "Cat");
        Insert("퍼피", "Puppy");
        Insert("해피", "Happy");
        Insert("피그", "Piggy");
        Insert("카우", "Cow");
        Insert("고양고양이", "Catty cat");
        Insert("치킨나라", "Chicken");
        Insert("미운오리", "Ugly duckling");
        Insert("망아지", "Pony");
        // Entry 103 and entry 114 share the Korean text 양 but differ in English (Lamb and Sheep).
        // A Korean device therefore shows the same word at both addresses.
        Insert("양", "Lamb");
        Insert("염소", "Goat");
        Insert("나비", "Butterfly");
        Insert("룰루", "Loolo");
        Insert("도그", "Dog");
        Insert("펫보이", "Petboy");
        Insert("리틀불스", "Littelbull");
        Insert("길냥", "Sreet cat");
        Insert("미친닭", "Crazy chicken");
        Insert("오덕", "Duck");
        Insert("제피", "Jeppy");
        Insert("양", "Sheep");
        Insert("염서방", "Billy goat");
        Insert("슈퍼 고양이", "All mighty cat");
        Insert("투명 드래곤", "Ivisible power");
        //펫 설명
        Insert("기본 펫입니다.\n타임 슬로우 스킬 습득.", "Basic pet ;\n" +
            "can controll time.");
        Insert("동전을 자동으로 수집합니다.\n" + "아토믹 레벨이 1증가. 타임슬로우 스킬 습득", "Collect gold automatically.\n" + "1 atomic level increase. achieve time controlling.");
        Insert("동전을 자동으로 수집합니다.\n" + "무기에 슬로우 효과 레벨이 1증가. 타임슬로우 스킬 습득", "Collect gold automatically. \n" + "1 level increase of time slow effect on weapon.  achieve time controlling.");
        Insert("동전 수집시 좀더 많은 동전을 얻게 합니다.\n" + "실드 스킬을 기본으로 쓸 수 있습니다. 타임슬로우 스킬 습득", "Get more gold when collect gold.\nGet shield skill. achieve time controlling");
        Insert("플레이어에게 힐링을 시전합니다.\n" + "힐링 스킬을 기본으로 쓸 수 있습니다. 타임슬로우 스킬 습득", "Healing player.\nGet healing skill. achieve time controlling.");
        Insert("플레이어에게 힐링을 시전합니다.\n" + "전체공격 스킬을 쓸 수 있습니다. 타임슬로우 스킬 습득", "Healing player.\nAttack all monster. achieve time controlling.");
        Insert("동전 수집시 좀더 많은 동전을 얻게 합니다.\n" + "부메랑 스킬을 쓸 수 있습니다. 타임슬로우 스킬 습득", "Get more gold when collect gold.\nGet boomerang skill. achieve time controlling.");
        Insert("동전을 자동으로 수집합니다.\n" + "부메랑 스킬을 쓸 수 있습니다. 타임슬로우 스킬 습득", "Collect gold automatically.\nBasic boomerang skill. achieve time controlling.");
        Insert("경험치를 더 많이 얻게합니다.\n" + "거대화 스킬을 쓸 수 있습니다. 타임슬로우 스킬 습득", "Get more exprience.\nGet becoming a giant skill. achieve time controlling.");
        Insert("동전을 자동으로 수집합니다.\n" + "힐링 스킬을 쓸 수 있습니다. 타임슬로우 스킬 습득", "Collect gold automatically.\nGet healing skill. achieve time controlling.");
        Insert("플레이어에게 힐링을 시전합니다.\n" + "거대화 스킬을 쓸 수 있습니다. 타임슬로우 스킬 습득", "healing player.\nGet becoming a giant skill. achieve time controlling.");
        Insert("동전 수집시 좀더 많은 동전을 얻게 합니다.\n" + "힐링, 슬로우, 타임슬로우 스킬 습득", "Get more gold when collect gold.\nAchieve time controlling. Get slow effect and healing skill.");
        Insert("동전을 자동으로 수집합니다.\n" + "아토믹, 부메랑, 타임슬로우 스킬 습득", "Collect gold automatically.\nAchieve time controlling, atomic and boomerang.");
        Insert("동전을 자동으로 수집합니다.\n" + "거대화, 슬로우, 타임슬로우 스킬 습득", "Collect gold automatically.\nAchieve time controlling, becoming giant and slow skill");
        Insert("동전 수집시 좀더 많은 동전을 얻게 합니다.\n" + "힐링, 실드, 타임슬로우 스킬 습득", "Get more gold when collect gold.\nAchieve time controlling, shield and healing skill");
        Insert("플레이어에게 힐링을 시전합니다.\n" + "거대화, 힐링, 타임슬로우 스킬 습득", "heal the player.\nGet becoming a giant, healing and slow skill");
        Insert("플레이어에게 힐링을 시전합니다.\n" + "전체공격, 실드, 타임슬로우 스킬 습득", "heal the player.\nAttact all monster. Get Slow and shield skill");
        Insert("동전 수집시 좀더 많은 동전을 얻게 합니다.\n" + "부메랑, 거대화, 타임슬로우 스킬 습득", "Get more gold when collect gold.\nGet becoming a giant, slow and boomerang skill");
        Insert("동전을 자동으로 수집합니다.\n" + "부메랑, 실드, 타임슬로우 스킬 습득", "Collect gold automatically.\nGet slow, shield and boomerang skill.");
        Insert("동전 부스트, 경험치 부스트\n" + "거대화, 전체공격, 타임슬로우 스킬 습득", "Gold booster, exprience booster.\nGet becoming a giant and slow skill, Attack all moster.");
        Insert("동전 수집, 자동 힐링\n" + "힐링, 슬로우, 타임 슬로우 스킬 습득", "Collect gold automatically.\nHealing and slow skill, Achieve time controlling.");
        Insert("경험치 부스트, 자동 힐링\n" + "힐링, 슬로우, 타임 슬로우 스킬 습득", "exprience booster, healing payer automatically.\n" + "healing and slow skill, achieve time controlling.");
        Insert("플레이어에게 모든 도움을 줍니다.\n" + "모든 스킬이 레벨 2증가 합니다.", "Help player for all area.\n2 level upgrade for all skill.");
        Insert("전지전능한 투명드래곤\n정말 강력하다!", "Insisible power.\nsoooooooooo strong!");
        //스킬 이름
        Insert("공격력", "Power");
        Insert("크리티컬", "Critical");
        Insert("스피드", "Speed");
        Insert("밸런스", "Balance");
        Insert("생명력", "HP");
        Insert("에너지충전", "EP Charge");
        Insert("슬로우효과", "Slow effect");
        Insert("느려짐저항", "Anti slow");
        Insert("독저항", "Anti poison");
        Insert("타임 슬로우", "Time slow");
        Insert("부메랑", "Boomerang");
        Insert("실드", "Shield");
        Insert("힐링", "Healing");
        Insert("아토믹", "Atomic");
        Insert("전체공격", "Attack all");

        //스킬 설명
        Insert("숙련 시킵니다.\n", "Level up skill\n");
        Insert("습득 합니다.\n", "Get skill\n");
        Insert("전체공격 스킬업 ", "All attack level up ");
        Insert("전체공격 스킬을 ", "All attack ");
        Insert("필드 전체의 적을 공격합니다.\n", "Attack all monsters\n");
        Insert("기본 공격력의 : ", "user power rate");
        Insert("아토믹 모드 스킬업 ", "Atomic level up ");
        Insert("아토믹 모드 스킬을 ", "Atomic ");
        Insert("아토믹 유지 시간이 증가됩니다\n", "Increase the time of atomic mode\n");
        // Entries 166 and 167 are identical pairs. Both are kept, so the addresses after them do
        // not move.
        Insert("지속시간 : ", "Time : ");
        Insert("지속시간 : ", "Time : ");
        Insert("부메랑 스킬업 ", "Boomerang level up ");
        Insert("부메랑 스킬을 ", "Boomerang ");
        Insert("적을 자동으로 명중시킴\n", "auto targeting monster\n");
        Insert("거대화 스킬업 ", "Giant level up ");
        Insert("거대화 스킬을 ", "Giant ");
        Insert("거대화 합니다\n", "Becoming a giant player");
        Insert("힐링 스킬업 ", "Healing level up ");
        Insert("힐링 스킬을 ", "Healing ");
        Insert("생명력을 회복합니다.\n", "recover player hp\n");
        Insert("회복량 증가 : ", "recovery ability grow up : ");
        Insert("실드 스킬업 ", "Shield level up ");
        Insert("실드 스킬을 ", "Shield ");
        Insert("실드를 만듭니다\n", "Make shield");
        Insert("실드량 증가 : ", "Shield durability up : ");
        Insert("타임 슬로우 스킬업 ", "Time slow level up ");
        Insert("타임 슬로우 스킬을 ", "Time slow ");
        Insert("플레이어외 시간이 느리게 흐름\n", "Time flow slowly beside player\n");
        Insert("슬로우 스킬업 ", "Slow level up ");
        Insert("슬로우 스킬을 ", "Slow ");
        Insert("공격시 일정 확률로 적을 느리게함\n", "Make monster slow when you attack them\n");
        Insert("확률증가 : ", "Percent increase : ");
        Insert("독 저항 스킬업 Lv ", "Anti poison level up ");
        Insert("독 저항 스킬을 숙련 시킵니다.\n", "Level up Anti poison ability\n");
        Insert("독 공격에 대한 저항력 증가\n", "Increases resistance of poisoning\n");
        Insert("독 데미지 감소 : ", "Decrease poison damege : ");
        Insert("느려짐 저항 스킬업 Lv ", "Level up Anti slow level up Lv");
        Insert("느려짐 저항 스킬을 숙련 시킵니다.\n", "Get Anti slow ability\n");
        Insert("느려짐 공격에 대한 저항력 증가\n", "Increases resistance of slow effect\n");
        Insert("느려짐 시간 감소 : ", "Decrease slow-effect-attack  : ");
        Insert("밸런스 스킬업 Lv ", "Balance level up");
        Insert("밸런스 스킬을 숙련 시킵니다.\n", "Level up balance");
        Insert("밸런스가 높으면\n평균 데미지가 증가됩니다.\n", "When balance is high,\nthe average damage is increased.\n");
        Insert("밸런스증가 : ", "Balance increase : ");
        Insert("크리티컬 스킬업 Lv ", "Critical level up Lv");
        Insert("크리티컬 스킬을 숙련 시킵니다.\n", "Level up critical level");
        Insert("크리티컬 확률이 증가됩니다\n", "Critical percent increase\n");
        Insert("크리티컬 확률 : ", "Critical percent : ");
        Insert("에너지 충전 스킬업 Lv ", "EP Charge level up ");
        Insert("에너지 충전 스킬을 숙련 시킵니다.\n", "Increase EP charge speed\n");
        Insert("에너지 충전 속도 : ", "Charge speed : ");
        // Entry 208. Entry 213 has the same Korean text with different English, and entry 219
        // differs only by its missing trailing space, so each of the three is reached only through
        // its own address.
        Insert("\n캐릭터 스피드 감소 : ", "\nDecrease speed of character : ");
        Insert("체력 스킬업 Lv ", "HP level up ");
        Insert("체력 스킬을 숙련 시킵니다.\n", "Increase HP\n");
        Insert("체력이 증가됩니다 : ", "Increased HP : ");
        Insert("\n회복력이 증가됩니다 : ", "\nIncrease Recovery ability : ");
        Insert("\n캐릭터 스피드 감소 : ", "\nDecrease moving speed : ");
        Insert("공격력 스킬업 Lv ", "Power level up Lv ");
        Insert("공격력 스킬을 숙련 시킵니다.\n", "Increase power!\n");
        Insert("공격력 증가 : ", "Increased Power : ");
        Insert("\n무기 크기 증가 : ", "\nSize up of weapon :");
        Insert("\n무기 속도 감소 : ", "\nDecrease of weapon speed : ");
        Insert("\n캐릭터 스피드 감소 :", "\nDecrease speed of character : ");
        Insert("스피드 스킬업 Lv ", "Speed level up LV ");
        Insert("스피드 스킬을 숙련시킵니다.\n", "increase speed skill of your weapon.\n");
        Insert("캐릭터 스피드 증가 : ", "Speed up of character : ");
        Insert("무기 스피드 증가 :", "Speed up of weapon : ");
        //종료 메시지
        Insert("알림", "Notice!");
        Insert("게임을 종료 하시겠습니까?", "Are you sure to leave this game?");
        Insert("확인", "Ok");
        Insert("취소", "Cancel");
        //캐릭터 구매
        Insert("캐릭터 구매", "Buy");
        Insert("캐릭터를 구매 합니다.\n", "Buy this character\n");
        Insert("1000골드가 필요합니다.", "You need 1000 golds");
        Insert("구매", "Purchase");
        Insert("구매불가", "Not available for purchase");
        Insert("해당 캐릭터를 사기에는 골드가 부족합니다.", "You need more gold to buy this character.");
        Insert("경고!", "Warning");
        Insert("아이템을 사용하기에는 돈이 모자랍니다.", "You need more golds");

        Insert("구매완료!", "Purchase Complete");
        Insert("10000골드가 추가되었습니다.", "Got 10000 Golds!");
        Insert("30000골드가 추가되었습니다.", "Got 30000 Golds!");
        Insert("100000골드가 추가되었습니다.", "Got 100000 Golds!");
        Insert("광고는 인터넷이 가능한 상태에서만 시청 가능합니다.", "Advertisment can be watched where the Internet is available.");
        Insert("ADGift는 동영상 광고를 시청해야만 보상이 주어집니다\n광고를 원하지 않으시면 취소를 선택하세요", "You can get ADGift reward after you watch advertisement.\nTouch cancel if you don't want to watch it.");
        Insert("선물", "Gift");
        Insert("골드를 획득하셨습니다.", "Got golds!");
        Insert("게임종료", "Exit Game");
        Insert("로비로 돌아갑니다. (스테이지 실패)\n스테이지에서 습득한 골드\n절반이 사라집니다.", "Back to lobby. failed this stage.\n" + "half of your gold will disappear from this stage.");
        Insert("다음 스테이지로 진행할 수 있습니다.\n레벨 및 아이템 효과가 지속됩니다.", "Continue to next stage.\n" + "Your level and item effects can be continued.");
        Insert("스테이지 실패시 벌어놓은 돈의 절반이 사라집니다.\n광고를 보시면 부활할 수 있습니다(1회한정)", "Half of your gold from the stage will be disappeared " + "if you fail the stage.\n" + "you can revive one time if you watch advertisement.");
        Insert("로비로 돌아 가시겠습니까?", "Do you want to go back to the lobby?");
        Insert("체력 :", "HP :");
        Insert(", 회복력 : ", ", Recovery :");
        Insert("에너지 충전속도 :", "EP Charging speed :");
        Insert("공격력 :", "Power : ");
        Insert(", 밸런스 : ", ", Balance :");
        Insert(", 크리티컬 : ", ", Critical :");
        Insert("환산데미지 : ", "Damage :");
        Insert("이동속도 : ", "Speed :");
        Insert(", 무기속도 : ", ", Weapon Speed :");
        Insert("아토믹 : Lv", "Atomic : Lv");
        Insert(" (미습득)", " (Not learned)");
        Insert("\n부메랑 : Lv", "\nBoomerang : Lv");
        Insert("\n보호막 : Lv", "\nShield : Lv");
        Insert("\n힐    링 : Lv", "\nHealing : Lv");
        Insert("\n거대화 : Lv", "\nGiant : Lv");
        Insert("\n전체공격 : Lv", "\nAttack all : Lv");
        Insert("\n타임슬로우 : Lv", "\nTime slow : Lv");
        Insert("\n슬로우 : Lv", "\nSlow : Lv");
        Insert("오늘의 보너스", "Today Bonus");
        Insert(" 골드를 획득하셨습니다.", "You'v got golds!");
        Insert("레벨업", "Level Up");
        // Entry 270. The 000 and the 0 are literal characters in both languages, because no
        // placeholder is replaced here.
        Insert("해당스킬을 LV 0으로 성장하는데 골드(000)가 필요합니다.", "You Need 000 Golds in order to increase this skill LV 0");
        Insert("성장", "UP");
        // Entry 272 repeats entry 227 exactly, and both addresses stay valid.
        Insert("취소", "Cancel");

        Insert("무한도전", "infinite challenge");
        Insert("내용", "View");
        Insert("지금까지 플레이한 데이터로\n전세계 사람들과 랭킹을 확인하세요", "Check your achievement. \nChallenge the world!");
        Insert("퇴치 순위", "Killer Rank!");
        Insert("재벌 순위", "Gold Rank!");
        Insert("타임 순위", "Time Rank!");

        Insert("레벨이 상승되었습니다.\nHP와 공격력이 이전레벨보다 상승합니다.\n보너스를 선택하여 스킬을 익히거나 능력을 상승시킬수 있습니다.", "Congratulations Level UP!\n" + "Power and Hp of your character increased!\n" + "and you can get a extra skill selecting bonus!");
        Insert("거대화", "Giant");
        Insert("캐릭터 능력치", "Player Status");
        Insert("선물 알림!", "Gift arrived!");
        Insert("선물을 받을 시간이 되었습니다!", "Its time to get gift!");
        Insert("레벨업 제한", "Level limitation");
        Insert("해당스킬은 골드(", "This skill need(");
        // Entries 286 and 291 share the Korean text )가 필요합니다. but carry different English, )Golds
        // and ) gold. Which one a caller asks for decides the English result.
        Insert(")가 필요합니다.", ")Golds");
        Insert("해당스킬은 Lv", "You can't increse above Lv ");
        Insert("이상으로 성장할수 없습니다.", " of this skill");
        Insert("해당스킬을 Lv ", "Grow up this skill Lv ");
        Insert("으로 성장하는데 \n골드(", "\nYou need (");
        Insert(")가 필요합니다.", ") gold");
        Insert("배", " Rate");
        Insert("를 구매하시겠습니까?\n", " Buy!\nYou need ");
        Insert("골드가 필요합니다.", "Golds");
        Insert("펫을 선택했습니다.\n스테이지를 시작하면 효과가 나타납니다.", "Selected pet!\nYou can see pet effect in the stage!");
        Insert("친구를 초대하고 페이스북에 게임을 소개합니다\n홍보를 하시면 소정의 보너스가 주어집니다.", "Invite your friends and introduce this game through Facebook.\nYou can get bonus if you introduce this game through Facebook.");
        Insert("이 서비스르 이용하려면\n페이스북에 로그인 하셔야 합니다.", "You may logon Facebook \nin order to use it.");
        // Each pair is stored as two independent strings. Nothing in this class compares the
        // Korean and English halves.
        Insert("페이스북 로그인 보너스 : 일일 보너스 1.2배", "Bonus for Facebook : 20 % of daily bonus");
        Insert("친구초대", "Invite Friends");
        Insert("돌려라 스윙즈! 몬스터를 잡자!", "Swing and Catch monsters!");
        Insert("머리에 달린 구슬을 돌려 몬스터를 파.괘.한.다.", "Spin your marble on your head and DESTROY monster.");
        Insert("돌려라 스윙즈! 부자가 되어보자!", "Swings! become rich!");
        Insert("흙수저 출신의 귀여운 캐릭터가 당신을 기다려요!", "cute characters are waiting for you!");
        Insert("돌려라 스윙즈!", "Swings! Swings!");
        Insert("친구들과 경쟁하여 명예의 전당을 노리자!", "compete with your friends and rank your name at high score");
        Insert("보상으로 100골드를 얻었습니다.", "100 gold rewarded");
        Insert("시간이 남았습니다.\n시간이 지나면 다시 보상을 받으실수 있습니다.", "Time left/you can get reward again ");
        Insert("스윙즈를 설치해주셔서 감사합니다.", "Thank you for installing Swings!");
        Insert("튜토리얼을 시작합니다.\n튜토리얼을 다시 보시고 싶으시면\nBrightloop Studio 메뉴에서 튜토리얼 다시보기를 선택하세요.", "Start tutorial/if you want to watch tutorial again\nselect tutorial on Brightloop Studio menu.");

        //튜토리얼 내용
        //로비
        Insert("광고 보기 버튼 입니다.\n광고를 보시면 소량의 금화가 보너스로 제공됩니다.\n8시간에 1번 광고를 보실수 있습니다.", "See advertisement.\nGet free gold after watching advertisement.\n" + "You can watch it every 8 hours.");
        Insert("내가 가진 금화를 알려줍니다.", "Your gold");
        Insert("유료샵입니다.\n 샵에서는 금화를 구매할수 있습니다.", "Shop for pay. \nYou can buy gold at this shop.");
        Insert("펫샵으로 이동합니다\n펫은 시작시 유저에게 스킬을 부여하거나\n게임내에서 동전수집, 힐링 등을 보조합니다.", "Move to Pet shop.\nplus skill available with pet\n" + "help you to collect gold, healing and etc…");
        Insert("미션을 볼수 있습니다.\n아직 못다한 미션이 있나 확인해보세요", "See mission\ncheck uncompleted mission.");
        Insert("페이스북과 연동합니다.\n페이스북에 친구를 초대하거나\n게임을 알리면 추가로 골드를 제공해드립니다.", "Connect to Facebook.\n" + "bonus gold is available \n" + "if you invite your facebook friend or advertise it on facebook.");
        Insert("랭킹을 확인합니다.\n게임내에서 쌓은 정보로 다른 사람들과 경쟁해보세요.", "Check your ranking.\ncheck who is the top of this game!");
        Insert("제작자가 누구인지,\n튜토리얼 다시보기,\n제작자의 다른게임 보기", "Developer info\ntutorial\nsee other game of this developer");
        //펫샵
        Insert("펫샵입니다.\n펫샵에서는 펫을 구매할수 있습니다.\n펫은 플레이어에게 특수 스킬을 쓸수 있게 하거나\n게임내에서 플레이어에게 도음을 줍니다.", "Pet shop.\nbuy pets.\npet can help players to use useful skills \nhelp players in the game.");
        Insert("왼쪽의 펫으로 이동합니다.", "Move to pet shop to the left.");
        Insert("오른쪽의 펫으로 이동합니다.", "Move to pet shop to the right.");
        Insert("펫을 구매하거나 선택합니다.", "Select and buy pet.");
        // Entry 322, which entry 327 repeats exactly.
        Insert("로비로 돌아갑니다.", "Back to lobby.");
        //캐릭터 선택
        Insert("캐릭터를 선택하면 해당 캐릭터의 능력치를 알려줍니다.\n대화상자를 클릭하면 캐릭터의 특성을 알수 있습니다.", "See character skill if you select character.\nsee more detail touching message box.");
        Insert("구매한 캐릭터는 캐릭터 스킬을 업그레이드 할수 있습니다.", "You can upgrade your character which you buy.");
        Insert("선택한 캐릭터로 게임을 시작합니다.", "Start game with selected character.");
        //스킬업그레이드
        Insert("해당 스킬을 누르면 스킬 업그레이드가 가능합니다.", "Upgrade skill ability by touching this skill.");
        Insert("로비로 돌아갑니다.", "Back to lobby.");
        Insert("성장을 누르시면 능력치가 향상됩니다.", "Upgrade HP by touching UP");
        //스테이지 선택
        Insert("스테이지 선택 팝업 입니다.\n플레이 하실 스테이지를 선택할수 있습니다.", "Pop up of selecting stage.\nselect stage");
        Insert("이전 스테이지를 클리어 하시면\n다음 스테이지가 열립니다.", "you can open new stage.\nafter clear this stage.");
        Insert("무한도전은 많은 스테이지를 클리어 해야 열립니다.", "you can open infinite challenge stage after clear many stages.");
        Insert("해당 스테이지를 누르면 스테이지 준비를 할수 있습니다.", "Prepare this stage by touching it.");
        //스테이지 준비
        Insert("스테이지 준비 팝업 입니다.\n게임내 효과 아이템을 구매 가능합니다.", "Pop up for ready. \nYou can buy items for game.");
        Insert("공격력이 10% 상승합니다.", "Increase 10% power.");
        Insert("HP 회복이 10% 상승합니다.", "Increase 10% HP recovery.");
        Insert("아토믹 충전속도가 10% 상승합니다.", "Increase 10% atomic charging speed.");
        Insert("게임을 시작합니다.", "Start game.");
        //게임 튜토리얼
        Insert("게임내의 화면입니다.", "Screen in this game.");
        // Entry 339. The English side is built from three literals joined with +, which the
        // compiler folds into one string.
        Insert("캐릭터를 움직이는 컨트롤러 입니다.\n머리에 달린 무기는 캐릭터의 움직임에 반응하여 움직입니다.\n줄달린 공을 돌리듯이 캐릭터를 이동하면\n자연스럽게 무기가 이동하여 적을 공격합니다.", "Control for character. \n" + "Ball on the head moves depend on character movement. \n" + "Attack monsters with this ball \nBy moving character.");
        Insert("HP바 입니다.\nHP가 없어지면 게임오버됩니다.", "HP bar \nGame over without HP");
        Insert("경험치바 입니다.\n경험치가 가득차면 레벨이 올라갑니다.", "Experience bar.\nLevel up with full experience.");
        Insert("EP바 입니다.\n공을 열심히 돌리면 올라가고\n게이지가 가득차야 스킬을 사용 가능합니다.", "EP bar \nUp with ball movement \nUse this skill after charging this gage.");
        Insert("각종 스킬 버튼입니다.\n스킬은 EP바가 가득차야 사용이 가능합니다.\n스킬은 펫으로 얻거나 레벨업으로 얻습니다.\n스킬을 사용하면 쿨타임이 적용됩니다.", "Skill button. \nYou can use skills when EP bar is full. \nYou can get skills with pet or level-up. \nCool time applied when you use skill.");
        Insert("아토믹 스킬입니다.\n경쾌한 음악과 함께 무기를 돌려 적을 박멸합니다.\nHP회복 효과도 있습니다.", "Atomic skill \nDestroy monsters with cheerful song. \nRecover HP");
        Insert("매트릭스 스킬 입니다.\n나를 제외한 모든 시간이 느려집니다.", "Matrix skill \nSlow times beside me.");
        Insert("부메랑 스킬입니다.\n무기를 던지면 자석에 딸려가듯이 먼거리의 적을 공격합니다.\n돌려서 하는 공격에 비해 데미지가 적습니다.", "Boomerang skill \n" + "Attack monsters distance. \nweak damage rather than on your head.");
        Insert("거대화 스킬입니다. 주인공이 거대해져 적들에게 맞아도 죽지 않고 오히려 적을 공격합니다.", "Giant skill \nYour character is big enough to attack the monsters(invincible status).");
        Insert("전체공격 스킬입니다.\n주인공의 파워에 적들이 모두 공격당합니다.", "Attack all skill \nYou can attack all monsters in the same time.");
        Insert("에너지 실드 스킬입니다.\nHP와는 별개로 실드가 있는동안은 공격을 받아도\nHP가 소모되지 않습니다.", "Energy shield skill \nProtect your HP with Energy shield. \nYour HP is not decreased even if you were attacked by monster.");
        Insert("회복 스킬입니다.\nHP를 소량 회복시켜줍니다.", "Recovery skill \nRecover HP a little.");
        Insert("홈버튼 입니다.\n로비로 이동하실수 있습니다.", "Home \nBack to lobby.");
        Insert("캐릭터의 상태를 볼수 있습니다.", "See your character status.");
        //레벨업
        Insert("레벨업 스킬 업그레이드 선택창\n원하시는 스킬을 향상 시킬수 있습니다.\n스킬은 3종류가 보여지고 그 종류는 랜덤하게 보여줍니다.", "Window of level up \nlevel up skills which you want \n3 Kind of skills shown randomly");
        Insert("스킬을 선택하면 해당스킬을 향상시킬때 변화치를 볼수 있습니다.", "See changes if you level up this skill");
        //스테이지 클리어
        Insert("스테이지를 클리어 화면입니다.\n다음 스테이지를 진행하거나 로비로 갈수 있습니다.", "Stage clear step \nProceed next stage or back to lobby.");
        Insert("튜토리얼이 종료되었습니다.\n터치를 하면 게임이 시작됩니다.", "End tutorial \nStart game by touching.");
        //로비튜토 설명
        Insert("터치를 하면 다음 설명으로 넘어갑니다.", "Next tutorial by touching");
        Insert("이 서비스를 이용하기 위해서는 구글 플레이 서비스 로그인이 필요합니다.", "You should login through google to use this service");

        // Entry 359, the last one. GetString(359) returns 일시 정지 되었습니다 or Paused, and any higher
        // address is out of range.
        Insert("일시 정지 되었습니다", "Paused");

    }
    //컨테이너 추가
    void Insert(string kor, string eng)
    {
        // Each call allocates a new stringValue and appends it. Duplicates are never detected or
        // merged, so the list length equals the number of Insert calls made since Init created the
        // list.
        stringValue insertData = new stringValue();
        // KorValue is what GetString returns when the system language is Korean. EngValue, set
        // next, serves every other language.
        insertData.KorValue = kor;
        insertData.EngValue = eng;
        // Add puts the pair at index Count, and GetString reaches that index with address Count+1.
        // This is why the order of Insert calls fixes every address.
        listTextcontainer.Add(insertData);
    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
