<?xml version="1.0" encoding="utf-8"?>
<!-- The checked options of an option tree (XmlTreeModel.SaveAsXmlRawData): an option is checked when its
     checkState is Checked, AlwaysChecked, CheckedBothParentChild or Indeterminate. An unchecked option is
     kept only as the path to a checked sub-option, without its own components. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" indent="yes"/>

  <xsl:template match="@*|node()">
    <xsl:copy>
      <xsl:apply-templates select="@*|node()"/>
    </xsl:copy>
  </xsl:template>

  <xsl:template match="Option[not(descendant-or-self::Option[@checkState='Checked' or @checkState='AlwaysChecked' or @checkState='CheckedBothParentChild' or @checkState='Indeterminate'])]"/>

  <xsl:template match="Option[not(@checkState='Checked' or @checkState='AlwaysChecked' or @checkState='CheckedBothParentChild' or @checkState='Indeterminate')]/Component"/>
</xsl:stylesheet>
