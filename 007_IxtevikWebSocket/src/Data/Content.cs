/*
 * Holds one recorded content item: its program, recording start and duration, playback and
 * recording states, protection and copy count, chapters, extract and edit states, and storage
 * partition. recStartDate, recDuration and copyRemain are nullable, so null means no value rather
 * than zero.
 */
using System;
using System.Collections.Generic;

namespace Ixtevik.WebSocket.Data
{
    public class Content
    {
        public uint objectId { get; set; }
        public Program programInfo { get; set; }
        public Nullable<Int64> recStartDate { get; set; }
        public Nullable<Int64> recDuration { get; set; }
        public uint playbackState { get; set; }
        public uint resumeOffset { get; set; }
        public uint reservaionId { get; set; }
        public uint autoRecordConditionId { get; set; }
        public bool deleteProtected { get; set; }
        public uint recordState { get; set; }
        public uint recErrorState { get; set; }
        public RecordQuality recordQuality { get; set; }
        public Nullable<Int32> copyRemain { get; set; }
        /// <summary>
        /// There is no initializer, so chapterInfo stays null until a list is assigned.
        /// </summary>
        public List<ChapterInfo> chapterInfo { get; set; }
        public ExtractState extractState { get; set; }
        public ChapterEditState editState { get; set; }
        public uint partitionId { get; set; }
        public bool partitionConnected { get; set; }
    }
}
