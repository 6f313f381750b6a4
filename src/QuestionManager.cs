/*
 * Runs the quiz subject menu and question screen. Start registers with NetworkDataManager and
 * starts a chain: a subject fetch whose response sets a default subject and fetches its topics,
 * whose response sets a default topic and fetches its questions into the static
 * QuestionList.buffer. The player picks a subject or topic in a grid of toggle cells cloned from
 * the Dummy prefab and reused between lists. BackToChoicePanel saves that pick in both PlayerPrefs
 * stores and sends a new fetch, and bufferFlag holds back questions until the response arrives.
 * showQuestionPanel draws a random question, shows it and removes it, and checkAnswer compares the
 * clicked button's text with the static correct.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using System;
using System.Text;

public class QuestionManager : MonoBehaviour, IQueryResponseListener {
	private static string url = "http://database.quizserver.example/get_kids_questions_by_topic?topicid=";
	
	[SerializeField]
	public Text questionText;
	[SerializeField]
	public Text answer1Text;
	[SerializeField]
	public Text answer2Text;
	[SerializeField]
	public Text answer3Text;
	[SerializeField]
	public Text answer4Text;
	public Button ans1;
	public Button ans2;
	public Button ans3;
	public Button ans4;
	/// <summary>
	/// prepareNextOne fills nextQuestion and switchContent moves it here; retrieve and upload
	/// display this one.
	/// </summary>
	Question currentQuestion;
	Question nextQuestion;
	/// <summary>
	/// Static, so it keeps the last shown question's answer across instances; checkAnswer matches
	/// button text against it.
	/// </summary>
	public static string correct;
	/// <summary>
	/// Cached by GetInstance.
	/// </summary>
	public static QuestionManager instance;
    private string subject;
    private string subTopic;
    private string grabURL;
    private int choice;
    [SerializeField] private Image Grid;
    [SerializeField] private GameObject subjectPanel;
    /// <summary>
    /// 0 means the grid shows subjects and 1 topics; ToggleStatusSave and BackToChoicePanel branch
    /// on it and save it under "mode".
    /// </summary>
    private int mode = 0;
    /// <summary>
    /// Prefab loaded from Resources in Start and cloned for every grid cell.
    /// </summary>
    private GameObject Dummy;
    private NetworkDataManager m_NetworkDataManager;

    public IList<string> m_SubjectList;
    public IList<string> m_TopicList;

    /// <summary>
    /// These two flags are true while the next subject or topic response should choose a default
    /// and start the next fetch of the chain.
    /// </summary>
    private bool m_IsSettingTopicFirstTime = false;
    private bool m_IsSettingSubjectFirstTime = false;
    /// <summary>
    /// Set by BackToChoicePanel and cleared by every QueryResponse, error or not; while set,
    /// showQuestionPanel draws nothing.
    /// </summary>
    private bool bufferFlag = false;

    /// <summary>
    /// Number of cells cloned so far; the fetch methods only ever add cells, so for a shorter list
    /// the extra cells stay hidden.
    /// </summary>
    private int m_MinCellsRequired;
    private IList<GameObject> m_CellList;

    private int index;

    /// <summary>
    /// The saved mode picks which saved index is loaded. The listener has to be registered before
    /// FetchSubjectsFirstTime so the first response can reach QueryResponse.
    /// </summary>
    void Start () {
        if (PlayerPrefs.GetInt("mode") == 0)
        {
            index = PlayerPrefs.GetInt("SelectedSubject");
        }
        else
        {
            index = PlayerPrefs.GetInt("SelectedTopic");
        }

        m_CellList = new List<GameObject>();
        // The buffer is static and outlives this object, so questions from an earlier load are
        // dropped here.
        QuestionList.buffer.Clear();
        subTopic = PlayerPrefs.GetString("SubTopic", "G1_ Lowest_Number ");
        readyAllQuestion();
        m_NetworkDataManager = NetworkDataManager.GetInstance();
        m_IsSettingTopicFirstTime = false;
        // Only the subject flag starts true; SetDefaultSubject raises the topic flag when it sends
        // the topic fetch.
        m_IsSettingSubjectFirstTime = true;
        Dummy = Resources.Load<GameObject>("Dummy");
        PreviewLabs.PlayerPrefs.TogglePreference = "Dummy";
        mode = 0;

        m_NetworkDataManager.AddQueryResponseListener(this);
        FetchSubjectsFirstTime();
	}
	
    /// <summary>
    /// Shows the loading indicator and returns the request at once; WaitForRequest parses it once
    /// it finishes and hides the indicator.
    /// </summary>
    WWW GET(string url)
    {
        MenuElements.GetInstance().indicator.SetActive(true);
        WWW www = new WWW(url);
        StartCoroutine(WaitForRequest(www));
        return www;
    }

    void fetchData(string url)
    {
        GET(url);
    }

    IEnumerator WaitForRequest(WWW www)
    {
        // Yielding the WWW suspends the coroutine until the download ends, with success or error.
        yield return www;
        if (www.error == null)
        {
            Debug.Log("WWW text: " + www.text);

            // The body may carry markup before the JSON. Parsing starts at the first '{' after the
            // last '>', or from the start when the body has no '>'. For example, "<br/>{...}" has
            // '>' at 4 and '{' at 5, so parsing starts at 5.
            int i = 0;

            char[] body = www.text.ToCharArray();

            // The length check keeps body.Length - 2 from going negative.
            if (body.Length > 1)
            {
                Debug.Log("" + body[body.Length-2]);
            }

            for (i = body.Length - 1; i >= 0; i--)
            {
                if (body[i] == '>')
                {
                    break;
                }
            }

            // When no '{' follows, i ends at body.Length and Substring(i) yields an empty string.
            for (i = Math.Max(i, 0); i <= body.Length - 1; i++)
            { 
                if (body[i] == '{')
                {
                    break;     
                }
            }

            string temp = www.text.Substring(i);

            JSONNode json = JSON.Parse(temp);


            int j = 0;

            // Reads questions[0], questions[1] and so on and stops at the first entry whose
            // questionText is empty; entries after that one are not read.
            while (true)
            {
                if(!json["questions"][j]["questionText"].Value.Equals(""))
                {
                    List<string> ans = new List<string>();
                    ans.Add(json["questions"][j]["correctanswer"].Value);
                    ans.Add(json["questions"][j]["fakeans1"].Value);
                    ans.Add(json["questions"][j]["fakeans2"].Value);
                    ans.Add(json["questions"][j]["fakeans3"].Value);

                    // The correct answer is saved before shuffling, since after the shuffle it may
                    // sit at any of the four places.
                    string correctAnswer = ans[0];
                    ans = shuffle(ans);


                    string questionString = json["questions"][j]["questionText"].Value;

                    Question question = new Question(questionString, ans, correctAnswer);
                    Debug.LogError("j : " + j + "\t" + questionString);
                    // Questions are appended to what the buffer already holds; QueryResponse
                    // instead assigns a new list.
                    QuestionList.buffer.Add(question);
                }
                else break;

                ++j;

            }

        }
        else
        {
            Debug.Log("WWW Error: " + www.error);
        }
        // Runs on both success and error, so the indicator never stays on after a finished
        // request.
        MenuElements.GetInstance().indicator.SetActive(false);
    }
    /// <summary>
    /// Moves the strings one at a time, in random order, from the given list into a new one,
    /// leaving the given list empty. For ["a","b","c","d"], a dice of 2 takes "c" first and leaves
    /// three strings for the next pick.
    /// </summary>
    public List<string> shuffle(List<string> questionAnswer)
    {

        List<string> temp = new List<string>();
        while (questionAnswer.Count > 0)
        {
            int dice = UnityEngine.Random.Range(0, questionAnswer.Count);
            string t = questionAnswer[dice];
            // Remove drops the first equal string; with duplicate answers that may be an earlier
            // copy, but the copies hold the same text, so the result does not change.
            questionAnswer.Remove(questionAnswer[dice]);
            temp.Add(t);


        }

        return temp;
    }

    /// <summary>
    /// Needs a currentQuestion with at least four answers; it writes to the four answer Text
    /// fields, while upload writes to the buttons' labels.
    /// </summary>
    public void retrieve()
    {
        questionText.text = currentQuestion.getQuestion();
        answer1Text.text = currentQuestion.getAnswers()[0];
        answer2Text.text = currentQuestion.getAnswers()[1];
        answer3Text.text = currentQuestion.getAnswers()[2];
        answer4Text.text = currentQuestion.getAnswers()[3];
        correct = currentQuestion.getCorrectAnswer();
    }

    public void readyAllQuestion()
    {
    }

    /// <summary>
    /// Replaces each space with "%20" while copying the rest. For "a b": the space at 1 gives
    /// "a%20" and lastindex 2, then the tail Substring(2, 1) adds "b".
    /// </summary>
    private string checkSpace(string url)
    {

        int lastindex = 0;
        string temp = "";
        int i = 0;
        for (; i < url.Length; i++)
        {
            // find is " "
            if (url[i] == ' ')
            {
                temp = temp + url.Substring(lastindex, i - lastindex) + "%20";
                lastindex = i + 1;
            }
        }
        temp = temp + url.Substring(lastindex, i - lastindex);

        return temp;

    }

	/// <summary>
	/// Unity's overloaded null check also treats a destroyed object as null, so a stale instance is
	/// found again.
	/// </summary>
	public static QuestionManager GetInstance()
	{
		if (instance == null) {
			instance = GameObject.FindObjectOfType<QuestionManager> ();
		}
		return instance;
	}

    /// <param name="shouldUpdate">If True then current query will be updated</param>
    public void QueryResponse(WWW www, NetworkQuery networkQuery, bool shouldUpdate)
    {
        // The response body is trimmed to its JSON and handled by query type; shouldUpdate also
        // rebuilds the grid from the new list.
        if (www.error == null)
        {
            // The same prefix skip as WaitForRequest: start at the first '{' after the last '>', or from
            // the start when the body has no '>'.
            int i = www.text.LastIndexOf('>');
            int j = 0;

            // When no '{' follows, j ends at Length and temp is empty.
            for (j = Math.Max(i, 0); j < www.text.Length; j++)
            {
                if (www.text[j] == '{')
                {
                    break;
                }
            }

            string temp = www.text.Substring(j);
            switch (networkQuery)
            {
                case NetworkQuery.FETCH_SUBJECT:
                    // On a first-time response SetDefaultSubject then sends the topic fetch that
                    // continues the start-up chain.
                    m_SubjectList = NetworkJSONParser.ParseSubjectResult(temp);

                    SetDefaultSubject();
                    if (shouldUpdate)
                    {
                        FetchSubject();
                    }
                    break;
                case NetworkQuery.FETCH_TOPIC:
                    m_TopicList = NetworkJSONParser.ParseTopicResult(temp);

                    SetDefaultTopic();
                    if(shouldUpdate)
                    {
                        FetchTopic();
                    }
                    break;
                case NetworkQuery.FETCH_QUESTION:
                    // The buffer is replaced, so questions left over from the earlier topic are
                    // dropped.
                    QuestionList.buffer = NetworkJSONParser.ParseQuestionResult(temp);
                    if (QuestionList.buffer.Count > 0)
                    {
                        Debug.LogError("Fetch Question : " + QuestionList.buffer[0].getQuestion());
                    }
                    break;
            }
            Debug.LogFormat("<color=magenta>URL: {0}</color>\n<color=black>CONTENT: {1}</color>\n", www.url, www.text);
            Debug.LogFormat("<color=blue>RESPONSE WWW: {0}</color>", temp);
        }
        else
        {
            Debug.LogError("<color=red>QUERY: " + networkQuery + " returned with ERROR: " + www.error + "</color>");
        }
        // Both steps run on error too, which lets showQuestionPanel draw from whatever the buffer
        // still holds.
        MenuElements.GetInstance().indicator.SetActive(false);

        bufferFlag = false;
    }

    private void FetchSubjectsFirstTime()
    {
        Debug.Log("<color=black>FETCHING SUBJECTS FIRST TIME</color>");
        // shouldUpdate is false, so this response only sets defaults and does not build the grid.
        m_NetworkDataManager.FetchData("http://database.quizserver.example/get_kids_subjects", NetworkQuery.FETCH_SUBJECT, false);
    }

    /// <summary>
    /// Runs once after each Start; a saved non-empty SubjectPreference is kept even when the new
    /// list lacks it, unlike SetDefaultTopic, which checks Contains.
    /// </summary>
    private void SetDefaultSubject()
    {
        // With an empty list the flag stays set and no topic fetch is sent, so a later subject
        // response with entries still continues the chain.
        if(m_IsSettingSubjectFirstTime && m_SubjectList.Count > 0)
        {
            if(PreviewLabs.PlayerPrefs.SubjectPreference == string.Empty)
            {
                PreviewLabs.PlayerPrefs.SubjectPreference = m_SubjectList[0];
            }
            m_IsSettingSubjectFirstTime = false;            
            Debug.LogFormat("<color=white>DEFAULT SUBJECT SET AS: {0}</color>", PreviewLabs.PlayerPrefs.SubjectPreference);
            Debug.LogFormat("<color=blue>TOPIC URL: {0}</color>", "http://database.quizserver.example/get_kids_topic?subjid=" + Uri.EscapeDataString(PreviewLabs.PlayerPrefs.SubjectPreference));
            m_IsSettingTopicFirstTime = true;
            // EscapeDataString makes the subject safe for the query string, so "Math 1" is sent as
            // "Math%201".
            m_NetworkDataManager.FetchData("http://database.quizserver.example/get_kids_topic?subjid=" + Uri.EscapeDataString(PreviewLabs.PlayerPrefs.SubjectPreference), NetworkQuery.FETCH_TOPIC, false);
        }
    }

    private void SetDefaultTopic()
    {
        // The last link of the start-up chain: it keeps a saved topic of this subject, or else takes
        // the first one, and then fetches that topic's questions.
        if(m_IsSettingTopicFirstTime && m_TopicList.Count > 0)
        {
            if(!m_TopicList.Contains(PreviewLabs.PlayerPrefs.TopicPreference))
            {
                PreviewLabs.PlayerPrefs.TopicPreference = m_TopicList[0];
            }
            m_IsSettingTopicFirstTime = false;
            Debug.LogFormat("<color=white>DEFAULT TOPIC SET AS: {0}</color>", PreviewLabs.PlayerPrefs.TopicPreference);
            Debug.Log("<color=white>FETCHING QUESTIONS FOR DEFAULT TOPIC\n</color>");
            string correctedURL = "http://database.quizserver.example/get_kids_questions_by_topic?topicid=" + Uri.EscapeDataString(PreviewLabs.PlayerPrefs.TopicPreference);
            m_NetworkDataManager.FetchData(correctedURL, NetworkQuery.FETCH_QUESTION, false);
        }
    }

    public void SetMode(int value)
    {
        mode = value;
    }

    /// <summary>
    /// ToggleStatusSave runs first and already sends the next fetch; the loop then saves the mode
    /// and the index and cell name of the first checked toggle.
    /// </summary>
    public void BackToChoicePanel()
    {
        ToggleStatusSave();

        // Without includeInactive, GetComponentsInChildren skips hidden cells, so only the shown
        // ones are counted.
        Toggle[] singleSection = GetInstance().Grid.GetComponentsInChildren<Toggle>();
        readyAllQuestion();

        int i = 0;
        for (; i < singleSection.Length; i++)
        {
            if (singleSection[i].isOn)
            {
                PlayerPrefs.SetInt("mode", mode);
                if(mode == 0)
                {                    
                    PlayerPrefs.SetInt("SelectedSubject", i);
                    PreviewLabs.PlayerPrefs.SubjectPreference = m_CellList[i].name;
                }
                else
                {
                    PlayerPrefs.SetInt("SelectedTopic", i);
                    PreviewLabs.PlayerPrefs.TopicPreference = m_CellList[i].name;
                }
                break;
            }
        }

        // With no toggle on, the panel stays open and bufferFlag is left alone, although the fetch
        // from ToggleStatusSave has already been sent.
        if (i == singleSection.Length)
        {
            return;
        }

        subjectPanel.SetActive(false);
        // Keeps showQuestionPanel idle until QueryResponse clears the flag.
        bufferFlag = true;
    }

    /// <summary>
    /// The response replaces QuestionList.buffer with questions for the current TopicPreference.
    /// </summary>
    private void UpdateQuestions()
    {
        Debug.Log("<color=magenta>UPDATING QUESTIONS AS NEW TOPIC IS SELECTED\n</color>");
        string correctedURL = "http://database.quizserver.example/get_kids_questions_by_topic?topicid=" + Uri.EscapeDataString(PreviewLabs.PlayerPrefs.TopicPreference);
        m_NetworkDataManager.FetchData(correctedURL, NetworkQuery.FETCH_QUESTION, false);
    }

    private void UpdateTopicListAndSetDefault(string subject, bool shouldUpdate)
    {
        // The list is cleared and the flag raised so the topic response runs SetDefaultTopic
        // again, which keeps the current TopicPreference only if the new subject has it.
        m_TopicList.Clear();
        m_IsSettingTopicFirstTime = true;
        string correctedURL = "http://database.quizserver.example/get_kids_topic?subjid=" + Uri.EscapeDataString(PreviewLabs.PlayerPrefs.SubjectPreference);
        // When shouldUpdate is true, the response also rebuilds the grid through FetchTopic.
        m_NetworkDataManager.FetchData(correctedURL, NetworkQuery.FETCH_TOPIC, shouldUpdate);
    }

    /// <summary>
    /// Copies the label text of the checked toggle into the preference matching mode and its object
    /// name into TogglePreference, then refetches topics for a subject or questions for a topic;
    /// any other mode sends nothing.
    /// </summary>
    public void ToggleStatusSave()
    {
        Debug.LogFormat("<color=cyan>MODE: {0}</color>", mode);

        Toggle[] Sections = GetInstance().Grid.GetComponentsInChildren<Toggle>();
        foreach(Toggle Section in Sections)
        {
            if (Section.isOn)
            {
                if (mode == 0)
                {
                    PreviewLabs.PlayerPrefs.SubjectPreference = Section.gameObject.GetComponentInChildren<Text>().text;
                } else {
                    PreviewLabs.PlayerPrefs.TopicPreference = Section.gameObject.GetComponentInChildren<Text>().text;
                }
                PreviewLabs.PlayerPrefs.TogglePreference = Section.name;
                Debug.LogFormat("<color=red>SUBJECT: {0} TOPIC: {1}</color>", PreviewLabs.PlayerPrefs.SubjectPreference, PreviewLabs.PlayerPrefs.TopicPreference);
            }
        }

        if (mode == 0)
        {
            UpdateTopicListAndSetDefault(PreviewLabs.PlayerPrefs.SubjectPreference, false);
        } 
        else if (mode == 1)
        {
            UpdateQuestions();            
        }
    }

    /// <summary>
    /// nextQuestion is replaced by an empty Question, so the one just moved into currentQuestion is
    /// not held twice.
    /// </summary>
    public void switchContent()
    {
        currentQuestion = nextQuestion;
        nextQuestion = new Question(null, null, null);

    }

    /// <summary>
    /// Same draw as showQuestionPanel but shown through retrieve, with no bufferFlag check and no
    /// panel change; callers get nothing when the buffer is empty.
    /// </summary>
    public void getQuestions()
    {
        if (QuestionList.buffer.Count > 0)
        {
            prepareNextOne();
            switchContent();
            retrieve();
            // Removed after it is shown, so the same question is not drawn again.
            QuestionList.buffer.Remove(currentQuestion);
        }
    }
    /// <summary>
    /// Does nothing without a connection. Otherwise all cells are first unchecked and hidden, and a
    /// null list leaves the grid empty.
    /// </summary>
    public void FetchSubject()
    {
        if (InternetReachability.isInternetConnected())
        {
            foreach (var item in this.m_CellList)
            {
                item.GetComponentInChildren<Toggle>().isOn = false;
                item.SetActive(false);
            }

            if (m_SubjectList != null)
            {

                // An empty list asks the server again with shouldUpdate true, so the response
                // calls FetchSubject again and fills the grid.
                if (m_SubjectList.Count == 0)
                {
                    Debug.Log("<color=magenta>SubjectList has no elements, fetch request send</color>");
                    m_NetworkDataManager.FetchData("http://database.quizserver.example/get_kids_subjects", NetworkQuery.FETCH_SUBJECT, true);
                    return;
                }
                Debug.LogFormat("<color=blue>SUBJECT -> Cells Before: {0}</color>", m_MinCellsRequired);
                int size = m_SubjectList.Count;
                // Only missing cells are cloned: with 3 cells and 5 subjects, 2 clones are added
                // and the count becomes 5.
                if (m_MinCellsRequired < size)
                {
                    for (int i = m_MinCellsRequired; i < size; i++)
                    {
                        GameObject cell = Instantiate(Dummy);
                        cell.SetActive(false);
                        m_CellList.Add(cell);
                    }
                    m_MinCellsRequired = size;
                }

                Debug.LogFormat("<color=blue>SUBJECT -> Cells After: {0}</color>", m_MinCellsRequired);
                int k = 0;
                foreach (string Subject in m_SubjectList)
                {
                    GameObject cell = m_CellList[k];
                    k++;
                    cell.name = Subject;
                    cell.transform.SetParent(MenuElements.GetInstance().scrollPanel.transform);
                    cell.transform.localScale = Vector3.one;
                    cell.GetComponentInChildren<Text>().text = Subject;
                    // All cells share one ToggleGroup, which keeps at most one of them on.
                    cell.GetComponentInChildren<Toggle>().group = MenuElements.GetInstance().toggleGroup;
                    Debug.LogError("Set Index"+index);
                    // k has already been incremented, so k - 1 is this cell's index: the third
                    // subject gives k - 1 = 2.
                    if (k - 1 == PlayerPrefs.GetInt("SelectedSubject"))
                    {
                        cell.GetComponentInChildren<Toggle>().isOn = true;
                    }
                    else {
                        cell.GetComponentInChildren<Toggle>().isOn = false;
                    }
                    cell.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Builds the topic grid the same way FetchSubject builds the subject grid, reusing the same
    /// cells, and differs only in which cell starts checked.
    /// </summary>
    public void FetchTopic()
    {
        if (InternetReachability.isInternetConnected())
        {
            foreach (var item in m_CellList)
            {
                item.GetComponentInChildren<Toggle>().isOn = false;
                item.SetActive(false);
            }
            if (m_TopicList != null)
            {

                if (m_TopicList.Count == 0)
                {
                    Debug.Log("<color=magenta>TopicList has no elements, fetch request send</color>");
                    string correctedURL = "http://database.quizserver.example/get_kids_topic?subjid=" + Uri.EscapeDataString(PreviewLabs.PlayerPrefs.SubjectPreference);
                    // shouldUpdate is true so the response calls FetchTopic again with the fetched
                    // list.
                    m_NetworkDataManager.FetchData(correctedURL, NetworkQuery.FETCH_TOPIC, true);
                    return;
                }
                Debug.LogFormat("<color=yellow>TOPIC -> Cells Before: {0}</color>", m_MinCellsRequired);
                int size = m_TopicList.Count;
                if (m_MinCellsRequired < size)
                {
                    for (int i = m_MinCellsRequired; i < size; i++)
                    {
                        GameObject cell = Instantiate(Dummy);
                        cell.SetActive(false);
                        m_CellList.Add(cell);
                    }
                    m_MinCellsRequired = size;
                }

                Debug.LogFormat("<color=yellow>TOPIC -> Cells After: {0}</color>", m_MinCellsRequired);
                int k = 0;
                foreach (string Section in m_TopicList)
                {
                    GameObject cell = m_CellList[k];
                    k++;
                    cell.name = Section;
                    cell.transform.SetParent(MenuElements.GetInstance().scrollPanel.transform);
                    cell.transform.localScale = Vector3.one;
                    cell.GetComponentInChildren<Text>().text = Section;
                    cell.GetComponentInChildren<Toggle>().group = MenuElements.GetInstance().toggleGroup;
                    // When the saved topic index is past the last topic, the first cell is checked
                    // instead.
                    if(m_TopicList.Count <= PlayerPrefs.GetInt("SelectedTopic")) {
                        m_CellList[0].GetComponentInChildren<Toggle>().isOn = true;
                    } else if(k-1 == PlayerPrefs.GetInt("SelectedTopic")) {
                        cell.GetComponentInChildren<Toggle>().isOn = true;
                    } else {
                        cell.GetComponentInChildren<Toggle>().isOn = false;
                    }
                    cell.SetActive(true);
                }
            }
		}
	}

    /// <summary>
    /// Callers check Count &gt; 0 first. Random.Range with int arguments excludes the upper bound,
    /// so with 4 questions dice is 0 to 3. The pick stays in the buffer until the caller removes
    /// it.
    /// </summary>
    private void prepareNextOne() {
        if (QuestionList.buffer.Count == 0)
        {
            Debug.Log("<color=red>FETCHING QUESTIONS, SINCE buffer has no elements IS WORKING\n</color>");
            readyAllQuestion();
        }
        int dice = UnityEngine.Random.Range(0, QuestionList.buffer.Count);
        Debug.Log("Pick" + dice + " and the length of buffer is " + QuestionList.buffer.Count);
        nextQuestion = QuestionList.buffer[dice];
    }

    /// <summary>
    /// Writes the question into the answer buttons' own labels, which checkAnswer later reads back.
    /// </summary>
    public void upload() {
        questionText.text = currentQuestion.getQuestion();
        ans1.GetComponentInChildren<Text>().text = currentQuestion.getAnswers()[0];
        ans2.GetComponentInChildren<Text>().text = currentQuestion.getAnswers()[1];
        ans3.GetComponentInChildren<Text>().text = currentQuestion.getAnswers()[2];
        ans4.GetComponentInChildren<Text>().text = currentQuestion.getAnswers()[3];
        correct = currentQuestion.getCorrectAnswer();
    }

    /// <summary>
    /// Exact, case-sensitive string match between the clicked label and correct; either way the
    /// question panel is hidden and one result panel shown.
    /// </summary>
    public void checkAnswer(Button button)
    {
        if (button.GetComponentInChildren<Text>().text.Equals(correct)) {
            correctPanel.SetActive(true);
            questionPanel.SetActive(false);
        } else {
            inCorrectPanel.SetActive(true);
            questionPanel.SetActive(false);
        }

    }

    [SerializeField]
    private GameObject questionPanel;
    [SerializeField]
    private GameObject correctPanel;
    [SerializeField]
    private GameObject inCorrectPanel;

    public void showQuestionPanel() {
        // While a fetch started from the choice panel is pending, no question is drawn from the
        // old buffer, and none is drawn from an empty one.
        if (!bufferFlag && QuestionList.buffer.Count > 0) {
            prepareNextOne ();
            switchContent ();
            upload ();

            // Each call shrinks the buffer by one, so once every question is shown the panel stops
            // opening until a new fetch fills the buffer.
            QuestionList.buffer.Remove (currentQuestion);
        
            questionPanel.SetActive (true);
        }

    }

}
