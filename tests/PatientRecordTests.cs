/*
 * Round-trips a patient through the record PatientInfo stores, checks the defaults a new record
 * gets, and expects a record whose id slot cannot be parsed as a number to be refused with
 * FormatException.
 */
using Probe_API.Model;
using Xunit;

namespace Probe_API.Tests
{
    /// <summary>
    /// PatientInfo turns a PatientModel into the 41-slot record the probe library keeps, and a
    /// record back into a model.
    /// </summary>
    public class PatientRecordTests
    {
        [Fact]
        public void ANewPatientIsStoredAndReadBackFromItsRecord()
        {
            PatientInfo info = new PatientInfo();
            // Sets the static DeviceConnActivity.curPM that the following lines edit; the MRN is
            // the id zero-padded to seven digits.
            info.createCurrentPatient(4242);
            Assert.Equal("0004242", DeviceConnActivity.curPM.get_MRN());

            DeviceConnActivity.curPM.set_firstName("Ana");
            DeviceConnActivity.curPM.set_duration(90000);
            Assert.True(info.updatePatientInfo(4242, DeviceConnActivity.curPM));

            PatientModel stored = info.getPatientInfo(4242);
            Assert.Equal("0004242", stored.get_MRN());
            // Fields the test never sets come back with the new-patient values: this last name,
            // male sex and a start time of -1.
            Assert.Equal("Quick ID", stored.get_lastName());
            Assert.Equal("Ana", stored.get_firstName());
            Assert.Equal(PatientInfo.SEX_MALE, stored.get_sex());
            Assert.Equal(90000, stored.get_duration());
            Assert.Equal(-1, stored.get_startTime());
            Assert.Equal(DeviceConnActivity.curPM.get_date(), stored.get_date());
        }

        [Fact]
        public void ARecordWithoutANumericIdIsRefused()
        {
            // All 41 slots are empty, including the id slot.
            string[] record = new string[41];
            for (int i = 0; i < record.Length; i++)
            {
                record[i] = "";
            }
            Assert.Throws<System.FormatException>(() => new PatientInfo().gen_pm_by_StringArray(record));
        }
    }
}
