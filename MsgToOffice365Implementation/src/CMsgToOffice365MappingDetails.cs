/*
 * Holds what a job moves: the list of source objects, the destination mailbox object and the
 * destination credentials. These are set through plain setters and read back by the job-info
 * writer. The mapping-list members are not used by this type and throw NotSupportedException.
 */
using CLoud_Interfaces;
using System;
using System.Collections.Generic;

namespace MsgToOffice365Implementation
{
    public class CMsgToOffice365MappingDetails : IMappingDetails
    {
        /// <summary>
        /// Stays null until setSourceObjectList is called, and the job-info writer enumerates it
        /// directly, so it must be set before a save.
        /// </summary>
        private List<ISourceObject> m_SourceObjectList;
        private IDestinationObject m_DestinationObject;
        private IDestinationCredtionals m_DestinationCredtionals;

        public List<ISourceObject> GetsourceObjectList() {
            return m_SourceObjectList;
        }

        public void setSourceObjectList(List<ISourceObject> sourceObjectslist) {
            m_SourceObjectList = sourceObjectslist;
        }

        public void SetDestinationCredtionals(IDestinationCredtionals destinationCredtionals) {
            m_DestinationCredtionals = destinationCredtionals;
        }

        public IDestinationCredtionals GetDestinationCredtionals() {
            return m_DestinationCredtionals;
        }

        public void setDestinationObject(IDestinationObject destinationObject) {
            m_DestinationObject = destinationObject;
        }

        public IDestinationObject GetDestinationObject() {
            return m_DestinationObject;
        }

        public void SetMappingList(List<IMapping> mappingList) {
            throw new NotSupportedException();
        }

        public List<IMapping> GetMappingList() {
            throw new NotSupportedException();
        }
    }
}
