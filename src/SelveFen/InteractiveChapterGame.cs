/*
 * Asset type, creatable from the SelveFen menu, that extends InteractiveObject with a chapter name
 * and eight description strings and adds no behaviour.
 */
using UnityEngine;

namespace SelveFen
{
    [CreateAssetMenu(fileName = "ChapterScene", menuName = "SelveFen/Chapter Scene", order = 1)]
    public class InteractiveChapterGame : InteractiveObject
    {
        public string chapter_name;
        public string chapterDesc01;
        public string chapterDesc02;
        public string chapterDesc03;
        public string chapterDesc04;
        public string chapterDesc05;
        public string chapterDesc06;
        public string chapterDesc07;
        public string chapterDesc08;
    }
}
